using System;
using Microsoft.Extensions.Logging;
using ManagedLEDColor = ManagedTDK.LEDColor;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using Prism.Events;

namespace QuaveLin.UI.LEDColors
{
    /// <summary>
    /// Binds the managed LED colour feature to the device. Its runs are published as background
    /// runs, like the health scan's.
    /// </summary>
    public class LEDColor : Feature<Interfaces.ILEDColor>, ILEDColor
    {
        public LEDColor(IDevice device, IEventAggregator eventAggregator, ILogger<LEDColor> logger) :
            base(device, new ManagedLEDColor((ManagedTDK.Device)device.LegacyDevice), eventAggregator, logger, true)
        { }

        /// <summary>
        /// A colour the toolkit reports that is not one of SupportedColors, or none, reads as the
        /// first value; every drive has this feature, so reading never throws.
        /// </summary>
        public SupportedColors Color
        {
            get => Enum.TryParse(LegacyFeature.Color, true, out SupportedColors color) && Enum.IsDefined(typeof(SupportedColors), color) ? color : default;
            set => LegacyFeature.SetColor(value.ToString());
        }
    }
}
