/*
 * Lists the features shown to the user, grouped into the Management and Details categories. Each
 * entry has a rule that turns the current device list into a feature state. The Intel-dependent
 * features are Disabled when no device or member is Intel. The performance booster is Hidden
 * unless some device, at any depth of members, is both Intel and SMI. Summary, Identify and Smart
 * use the default rule and so are always Enabled.
 */
using System.Collections.Generic;
using System.Linq;
using QuaveLin.UI.DiagnosticScans;
using QuaveLin.UI.Devices;
using QuaveLin.UI.FirmwareUpdates;
using QuaveLin.UI.Identifies;
using QuaveLin.UI.PerformanceBoosters;
using QuaveLin.UI.SecureErases;
using QuaveLin.UI.Smarts;
using QuaveLin.UI.Summaries;

namespace QuaveLin.UI.Features
{
  public static class IMASFeatures
  {
    /// <summary>
    /// A device counts when it is Intel or when any of its direct members is Intel; an empty list
    /// gives Disabled.
    /// </summary>
    private static FeatureState AnyIntel(IDeviceList deviceList)
    {
      if (!deviceList.Any(d => d.Intel || d.Members.Any(m => m.Intel)))
      {
        return FeatureState.Disabled;
      }
      return FeatureState.Enabled;
    }

    private static bool IsIntelSMI(IDevice device)
    {
      if (device.Intel && device.IsSMI)
      {
        return true;
      }

      // Recurses through members, so an Intel SMI drive nested inside a member still counts for
      // its parent.
      return device.Members.Any(member => IsIntelSMI(member));
    }

    public static readonly List<FeatureList> Categories = new List<FeatureList>
    {
      new FeatureList
      {
        Category = FeatureCategory.Management,
        SupportedFeatures = new List<FeatureSupport>
        {
          new FeatureSupport(typeof(Summary)),
          new FeatureSupport(typeof(FirmwareUpdate), AnyIntel),
          new FeatureSupport(typeof(DiagnosticScan), AnyIntel),
          new FeatureSupport(typeof(SecureErase), AnyIntel),
          new FeatureSupport(typeof(PerformanceBooster), devices =>
          {
            // Unlike the other Intel rules, a failed check hides the feature instead of showing it
            // disabled.
            if (!devices.Any(d => IsIntelSMI(d)))
            {
              return FeatureState.Hidden;
            }
            return FeatureState.Enabled;
          })
        }
      },
      new FeatureList
      {
        Category = FeatureCategory.Details,
        SupportedFeatures = new List<FeatureSupport>
        {
          new FeatureSupport(typeof(Identify)),
          new FeatureSupport(typeof(Smart))
        }
      }
    };
  }
}
