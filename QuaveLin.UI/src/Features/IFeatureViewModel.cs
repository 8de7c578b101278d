using System.Collections.ObjectModel;
using QuaveLin.UI.Devices;

namespace QuaveLin.UI.Features
{
  /// <summary>
  /// A per-device view model of a feature, with child view models for RAID members.
  /// </summary>
  public interface IFeatureViewModel<F, VM> where F : IFeature where VM : IFeatureViewModel<F, VM>
  {
    IDevice Device { get; }

    F Feature { get; }

    ObservableCollection<VM> MemberViewModels { get; }
  }
}
