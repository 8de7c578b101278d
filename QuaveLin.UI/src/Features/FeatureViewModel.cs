/*
 * Base view model for one feature on one device. It keeps the device and the feature and builds a
 * child view model, through the same factory, for each member of the device that is a RAID member.
 */
using System.Collections.ObjectModel;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;

namespace QuaveLin.UI.Features
{
  public abstract class FeatureViewModel<F, VM> : NotifyBase, IFeatureViewModel<F, VM> where F : IFeature where VM : IFeatureViewModel<F, VM>
  {
    public ObservableCollection<VM> MemberViewModels { get; } = new ObservableCollection<VM>();

    public IDevice Device { get; }

    public F Feature { get; }

    public FeatureViewModel(IDevice device, F feature, IFeatureViewModelFactory<F, VM> featureViewModelFactory)
    {
      Device = device;
      Feature = feature;
      foreach (var member in device.Members)
      {
        // Members that are not RAID members get no child view model, so a device without RAID
        // members has an empty MemberViewModels.
        if (!member.IsRAIDMember)
        {
          continue;
        }

        MemberViewModels.Add(featureViewModelFactory.Create(member));
      }
    }
  }
}
