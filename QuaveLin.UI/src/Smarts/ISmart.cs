using System.Collections.Generic;
using QuaveLin.UI.Features;

namespace QuaveLin.UI.Smarts;

/// <summary>
/// The drive's self-monitoring report; Attributes is filled by Run.
/// </summary>
public interface ISmart : IRunnableFeature
{
    ICollection<ISmartAttribute> Attributes { get; }
}
