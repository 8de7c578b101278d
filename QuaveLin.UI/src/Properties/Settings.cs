using System.Configuration;
using QuaveLin.UI.Settings;

namespace QuaveLin.UI.Properties
{
    /// <summary>
    /// User settings kept between runs; the names "Theme" and "Celsius" are read through the
    /// indexer.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The chosen theme; the first MASTheme value when nothing is stored.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Light")]
        public MASTheme Theme
        {
            get => (MASTheme)this[nameof(Theme)];
            set => this[nameof(Theme)] = value;
        }

        /// <summary>
        /// True shows temperatures in Celsius, false in Fahrenheit.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Celsius
        {
            get => (bool)this[nameof(Celsius)];
            set => this[nameof(Celsius)] = value;
        }
    }
}
