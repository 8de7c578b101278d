/*
 * Drives the main panel: it builds the feature menu from IMASFeatures.Categories, scans devices
 * and recomputes each feature's state on refresh, and tracks running features both in the snackbar
 * and in their menu items. Start and stop events from the event aggregator add and remove those
 * entries and re-evaluate CanRefresh, which blocks refresh while a feature is still running or a
 * scan is in progress. Selecting a feature publishes FeatureChangedEvent, and window state arrives
 * through WindowStateChanged.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using MvvmHelpers.Commands;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuaveLin.UI
{
    public class MainPanelViewModel : NotifyBase
    {
        private WindowState windowState;
        private Type selectedFeature;

        public Snackbar Snackbar { get; } = new();

        public MainPanelViewModel(IDeviceList devices, ILogger<MainPanelViewModel> logger, IEventAggregator eventAggregator)
        {
            this.Devices = devices;
            // Only IsScanning affects CanRefresh, so other property changes are ignored.
            this.Devices.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(IDeviceList.IsScanning))
                    return;
                RefreshCommand.RaiseCanExecuteChanged();
            };
            FeatureSelectedCommand = new DelegateCommand<Type>(featureType =>
            {
                logger.LogDebug($"Selected feature {featureType}");
                SelectedFeature = featureType;
                eventAggregator.GetEvent<FeatureChangedEvent>().Publish(featureType);
            });
            FeedbackCommand = new DelegateCommand(() =>
            {
                logger.LogDebug($"Opening feedback url");
                System.Diagnostics.Process.Start("https://feedback.example/survey/Survey.aspx");
            });
            OptimizerCommand = new DelegateCommand(() =>
            {
                logger.LogDebug($"Opening Optimizer");
                // A 64-bit process uses system32 directly; a 32-bit one uses sysnative to reach
                // the real system folder past WOW64 file redirection.
                var winSystemFolder = Environment.Is64BitProcess ? "system32" : "sysnative";
                System.Diagnostics.Process.Start(Environment.ExpandEnvironmentVariables($"%windir%/{winSystemFolder}/dfrgui.exe"));
            });
            RefreshCommand = new AsyncCommand(
                async () =>
                {
                    // Menu items are built only on the first refresh; each FeatureMenuItem goes
                    // into its category and into the flat Features list used to look items up by
                    // type.
                    if (!Categories.Any())
                    {
                        IMASFeatures.Categories.ForEach(c =>
                        {
                            MenuItemCategory menuItemCategory = new(c.Category);
                            c.SupportedFeatures.ForEach(f =>
                            {
                                var featureMenuItem = new FeatureMenuItem(f);
                                menuItemCategory.Features.Add(featureMenuItem);
                                Features.Add(featureMenuItem);
                            });
                            Categories.Add(menuItemCategory);
                        });
                    }
                    // Each refresh resets the selection to the first feature of the first
                    // category; First throws if there is no category or the first one has no
                    // feature.
                    Categories.First().Features.First().Selected = true;
                    SelectedFeature = Categories.First().Features.First().FeatureType;
                    logger.LogDebug($"Initiating a device refresh");
                    await Devices.Scan();
                    // States are recomputed only after the scan completes, so they reflect the
                    // newly found devices.
                    Categories.ToList().ForEach(c => c.Features.ToList().ForEach(f => f.UpdateFeatureState(devices)));
                },
                t => CanRefresh
            );
            SystemInfoCommand = new DelegateCommand(() =>
            {
                System.Diagnostics.Process.Start("msinfo32");
            });
            // Handlers run on the UI thread because they change collections and properties the
            // view is bound to.
            eventAggregator.GetEvent<FeatureStarted>().Subscribe(featureEvent =>
            {
                Snackbar.RunningFeatures.Add(new(featureEvent));
                // Matches the menu item by the started feature's concrete type, so several runs of
                // one feature share one menu item.
                var fmi = Features.ToList().Find(f => f.FeatureType == featureEvent.Feature.GetType());
                if (fmi != null)
                {
                    fmi.RunningFeatures.Add(featureEvent);
                }
                // CanRefresh is computed, so its change notice and the command's CanExecute are
                // raised by hand after each start or stop.
                RefreshCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(CanRefresh));
            }, ThreadOption.UIThread, false);
            eventAggregator.GetEvent<FeatureStopped>().Subscribe(featureEvent =>
            {
                // Pairs the stop with its start by feature and Guid; if no entry was shown, one is
                // added so the stop still appears briefly.
                var sbi = Snackbar.RunningFeatures.FirstOrDefault(f => featureEvent.Feature == f.Feature && featureEvent.Guid == f.Guid);
                if (sbi == null)
                {
                    sbi = new(featureEvent);
                    Snackbar.RunningFeatures.Add(sbi);
                }
                // Countdown marks the entry as removing, which lets CanRefresh turn true, and the
                // snackbar drops it a few seconds later.
                sbi.Countdown();
                var fmi = Features.ToList().Find(f => f.FeatureType == featureEvent.Feature.GetType());
                if (fmi != null)
                {
                    foreach (var f in fmi.RunningFeatures)
                    {
                        if (featureEvent.Guid == f.Guid)
                        {
                            // The break is required: removing from the collection during foreach
                            // would make the next iteration throw.
                            fmi.RunningFeatures.Remove(f);
                            break;
                        }
                    }
                }
                RefreshCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(CanRefresh));

            }, ThreadOption.UIThread, false);
            eventAggregator.GetEvent<WindowStateChanged>().Subscribe(s =>
            {
                WindowState = s;
            }, ThreadOption.UIThread, false);
        }

        public ICommand SystemInfoCommand { get; }

        public IDeviceList Devices { get; }

        public ICommand FeatureSelectedCommand { get; }

        public ICommand FeedbackCommand { get; }

        public ICommand HelpCommand { get; }

        public ICommand OptimizerCommand { get; }

        public ObservableCollection<MenuItemCategory> Categories { get; } = new();

        public ObservableCollection<FeatureMenuItem> Features { get; } = new();

        public AsyncCommand RefreshCommand { get; }

        public WindowState WindowState
        {
            get => windowState;
            set => SetProperty(ref windowState, value);
        }

        /// <summary>
        /// Gets or sets the currently selected feature.
        /// </summary>
        public Type SelectedFeature
        {
            get => selectedFeature;
            set => SetProperty(ref selectedFeature, value);
        }

        public bool CanRefresh
        {
            get
            {
                var runningFeatures = Snackbar.RunningFeatures;
                // Refresh is allowed only when every snackbar entry is counting down and no scan
                // runs; for example two entries, one removing and one still running, give false.
                if (!(runningFeatures.Count == 0 || runningFeatures.All(f => f.IsRemoving)) ||
                    Devices.IsScanning)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
