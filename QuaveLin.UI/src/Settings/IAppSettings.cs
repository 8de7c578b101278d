using System.ComponentModel;
using System.Globalization;

namespace QuaveLin.UI.Settings
{
    /// <summary>
    /// The user's settings: theme, language and temperature unit.
    /// </summary>
    public interface IAppSettings : INotifyPropertyChanged
    {
        MASTheme Theme { get; set; }

        CultureInfo CurrentCulture { get; set; }

        /// <summary>
        /// True shows temperatures in Celsius, false in Fahrenheit.
        /// </summary>
        bool Celsius { get; set; }
    }
}
