/*
 * View-model for one feature entry in the menu: it wraps a FeatureSupport, keeps a selection flag
 * and a FeatureState that FeatureSupport computes from the device list, and tracks the running
 * instances of the feature to report whether any is running.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace QuaveLin.UI
{
    public class FeatureMenuItem : NotifyBase
    {
        public ObservableCollection<FeatureEvent> RunningFeatures { get; } = new();
        private readonly FeatureSupport featureSupport;

        public FeatureMenuItem(FeatureSupport featureSupport)
        {
            this.featureSupport = featureSupport;
            Selected = false;
            // IsRunning is derived from RunningFeatures, so every add or remove must raise its
            // change notice here.
            RunningFeatures.CollectionChanged += (sender, e) => RaisePropertyChanged(nameof(IsRunning));
        }

        public Type FeatureType { get => featureSupport.FeatureType; }

        private bool selected;

        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }

        public void UpdateFeatureState(IDeviceList devices)
        {
            State = featureSupport.UpdateFeatureState(devices);
        }

        private FeatureState state;

        public FeatureState State
        {
            get => state;
            set => SetProperty(ref state, value);
        }

        public bool IsRunning => RunningFeatures.Any();
    }
}
