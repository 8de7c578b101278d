using System.Globalization;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Localized strings by key for bindings; changing the culture refreshes every bound text.
    /// </summary>
    public class LocaleText : NotifyBase
    {
        public static LocaleText Instance { get; } = new LocaleText();

        private CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Null for a null or unknown key.
        /// </summary>
        public string this[string key] => key == null ? null : Properties.Resources.ResourceManager.GetString(key, CurrentCulture);

        public CultureInfo CurrentCulture
        {
            get => currentCulture;
            set
            {
                if (SetProperty(ref currentCulture, value))
                    RaisePropertyChanged("Item[]");
            }
        }
    }
}
