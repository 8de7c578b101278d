/*
 * Observable package list: bound views are notified of additions and removals.
 */
namespace Bootstrapper.Core
{
    using System.Collections.ObjectModel;

    public class BundlePackages : ObservableCollection<IBundlePackage>, IBundlePackages
    {
    }
}
