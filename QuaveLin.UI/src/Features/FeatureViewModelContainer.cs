/*
 * Keeps one view model per device in step with a shared device list while the container is loaded.
 * LoadCommand subscribes to the list's change events and rebuilds everything. UnloadCommand
 * unsubscribes, clears the view models and clears the selection. The loaded flag makes both
 * commands do nothing when repeated. Added devices are built off the UI thread, then placed with
 * Intel-related devices first, and the first entry is chosen when nothing is selected. When
 * onlyIntel is set, devices with no Intel link at all are left out.
 */
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Prism.Commands;
using MvvmHelpers.Commands;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Helpers;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Features
{
  public class FeatureViewModelContainer<F, VM> : NotifyBase where F : IFeature where VM : IFeatureViewModel<F, VM>
  {
    private readonly IDeviceList devices;

    private readonly IFeatureViewModelFactory<F, VM> featureViewModelFactory;

    protected readonly ILogger<FeatureViewModelContainer<F, VM>> logger;

    public ObservableCollection<VM> ViewModels { get; } = new ObservableCollection<VM>();

    /// <summary>
    /// Shared with AddDevice, which checks it after its await so that a view model finished after
    /// an unload is dropped.
    /// </summary>
    private bool loaded = false;

    /// <summary>
    /// Fixed at construction; when true, AddDevice skips a device unless it or one of its members
    /// is Intel.
    /// </summary>
    private bool onlyIntel;

    private VM selected;
    public VM Selected
    {
      get => selected;
      set => SetProperty(ref selected, value);
    }

    public ICommand UnloadCommand { get; }

    public MvvmHelpers.Interfaces.IAsyncCommand LoadCommand { get; }

    public FeatureViewModelContainer(IDeviceList devices, IFeatureViewModelFactory<F, VM> featureViewModelFactory, ILogger<FeatureViewModelContainer<F, VM>> logger, bool onlyIntel = false)
    {
      this.devices = devices;
      this.featureViewModelFactory = featureViewModelFactory;
      this.logger = logger;
      this.onlyIntel = onlyIntel;

      UnloadCommand = new DelegateCommand(() =>
      {
        if (!loaded)
        {
          return;
        }

        loaded = false;

        logger.LogDebug($"Unloading container");

        this.devices.CollectionChanged -= Devices_CollectionChanged;

        ViewModels.Clear();

        Selected = default;
      });

      LoadCommand = new AsyncCommand(async () =>
      {
        if (loaded)
        {
          return;
        }

        loaded = true;

        logger.LogDebug($"Loading container");

        // Removing the handler before adding it keeps it from being attached twice if the handler
        // was already in place.
        devices.CollectionChanged -= Devices_CollectionChanged;
        devices.CollectionChanged += Devices_CollectionChanged;
        await Reset();
      });
    }

    /// <summary>
    /// An async void event handler: each Add awaits its device in turn, and the list event does not
    /// wait for the work to finish.
    /// </summary>
    private async void Devices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        case NotifyCollectionChangedAction.Add:
          foreach (var item in e.NewItems)
          {
            await AddDevice(item as IDevice);
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          foreach (var device in e.OldItems)
          {
            // A device skipped by the Intel filter has no view model, so SingleOrDefault gives
            // default and nothing is removed.
            ViewModels.Remove(ViewModels.SingleOrDefault(i => i.Device.Equals(device)));
          }
          break;
        // View models do not share the device list order (Intel drives go to the front, others may
        // be skipped), so a Move rebuilds them like Replace and Reset.
        case NotifyCollectionChangedAction.Move:
        case NotifyCollectionChangedAction.Replace:
        case NotifyCollectionChangedAction.Reset:
          await Reset();
          break;
      }
    }

    async Task Reset()
    {
      ViewModels.Clear();
      Selected = default;
      // ToList takes a copy first, because the awaits inside the loop let the device list change
      // while it is being walked.
      foreach (var device in devices.ToList())
      {
        await AddDevice(device);
      }
    }

    async Task<VM> CreateViewModel(IDevice device)
    {
      // The factory runs on a thread-pool thread; the await brings control back to the caller's
      // context before the collection is changed.
      return await Task.Run(() => featureViewModelFactory.Create(device));
    }

    async Task AddDevice(IDevice device)
    {
      if (onlyIntel && !device.Intel)
      {
        if (!device.Members.Any(m => m.Intel))
        {
          logger.LogDebug($"Ignoring non-Intel drive: { device.ModelNumber }");
          return;
        }
      }

      logger.LogDebug($"Adding a new device: { device.ModelNumber }");
      var vm = await CreateViewModel(device);
      // An unload or a rescan during the await leaves nothing to add.
      if (!loaded || !devices.Contains(device))
      {
        return;
      }

      // Inserting at index 0 puts the newest Intel entry ahead of earlier ones: adding A (Intel),
      // B (other), C (Intel) in that order gives C, A, B.
      if (device.Intel || device.Members.Any(m => m.Intel))
      {
        ViewModels.Insert(0, vm);
      }
      else
      {
        ViewModels.Add(vm);
      }

      if (Selected == null)
      {
        // Selects the current first entry, which after a Reset is the first view model added.
        Selected = ViewModels.First();
      }
    }
  }
}
