/*
 * Describes one feature by its type and works out that feature's state from the current device
 * list through a function that can be swapped. The one-argument constructor keeps the default
 * rule, under which the feature counts as enabled whatever devices are present. State raises
 * change notifications for binding.
 */
using System;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.Features
{
  public class FeatureSupport : NotifyBase
  {
    private FeatureState featureState;
    /// <summary>
    /// Default rule used when no function is passed in: every device list, even an empty one, gives
    /// Enabled.
    /// </summary>
    private readonly Func<IDeviceList, FeatureState> getFeatureState = (devices) => FeatureState.Enabled;

    public bool IntelOnly { get; }

    public System.Type FeatureType { get; }

    public FeatureState State
    {
      get => featureState;
      set => SetProperty(ref featureState, value);
    }

    /// <summary>
    /// Returns the state worked out from the given devices; State itself is not assigned here.
    /// </summary>
    public FeatureState UpdateFeatureState(IDeviceList deviceList)
    {
      return getFeatureState(deviceList);
    }

    public FeatureSupport(System.Type featureType)
    {
      FeatureType = featureType;
    }

    public FeatureSupport(System.Type featureType, Func<IDeviceList, FeatureState> getFeatureState)
    {
      FeatureType = featureType;
      this.getFeatureState = getFeatureState;
    }
  }
}
