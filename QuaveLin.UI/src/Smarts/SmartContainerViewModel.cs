/*
 * Container view model for SMART that adds a selection mode to FeatureViewModelContainer:
 * SelectCommand sets the inherited Selected to the chosen per-device view model and turns
 * IsSelecting off, and Format lists every value of the Format enum.
 */
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.Helpers;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using UnitySmartFeatureViewModelFactory = QuaveLin.UI.Helpers.IFeatureViewModelFactory<QuaveLin.UI.Smarts.ISmart, QuaveLin.UI.Smarts.SmartViewModel>;
using Microsoft.Extensions.Logging;

namespace QuaveLin.UI.Smarts
{
    public class SmartContainerViewModel : FeatureViewModelContainer<ISmart, SmartViewModel>
    {
        private bool isSelecting;

        public SmartContainerViewModel(IDeviceList devices, UnitySmartFeatureViewModelFactory featureViewModelFactory, ILogger<SmartContainerViewModel> logger) :
            base(devices, featureViewModelFactory, logger)
        {
            // A null command parameter sets Selected to null and still ends selection mode.
            SelectCommand = new DelegateCommand<SmartViewModel>(vm =>
            {
                Selected = vm;
                IsSelecting = false;
            });
        }

        public bool IsSelecting
        {
            get => isSelecting;
            set => SetProperty(ref isSelecting, value);
        }

        public ICommand SelectCommand { get; }

        public IEnumerable<Format> Format => Enum.GetValues(typeof(Format)).Cast<Format>();
    }
}
