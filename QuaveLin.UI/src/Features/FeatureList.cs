/*
 * Pairs a feature category with the list of feature support entries that belong to it.
 */
using System.Collections.Generic;

namespace QuaveLin.UI.Features
{
  public class FeatureList
  {
    public FeatureCategory Category { get; set; }

    public List<FeatureSupport> SupportedFeatures { get; set; }
  }
}
