/*
 * Application settings with three values: theme and culture are delegated to the ThemeHelper and
 * LocaleText singletons, whose change events are re-raised here, while Celsius is read from and
 * saved to the user settings store. Each setter logs the property after changing it.
 */
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Properties;
using Microsoft.Extensions.Logging;
using System.Globalization;
using Logger = Microsoft.Extensions.Logging.ILogger;
using NotifyObject = QuaveLin.UI.Helpers.NotifyBase;

namespace QuaveLin.UI.Settings
{
    public class AppSettings : NotifyObject, IAppSettings
    {
        private readonly Logger logger;

        public AppSettings(ILogger<AppSettings> logger)
        {
            this.logger = logger;

            // The handlers forward only the matching property name, so bindings on this object
            // refresh when a singleton changes elsewhere; the subscriptions are never removed, so
            // the static singletons hold a reference to this instance.
            LocaleText.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(LocaleText.Instance.CurrentCulture)) RaisePropertyChanged(e.PropertyName);
            };

            ThemeHelper.Instance.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ThemeHelper.Instance.Theme)) RaisePropertyChanged(e.PropertyName);
            };

            logger.LogProperties(this);
        }

        private readonly string CELSIUS_SETTING = "Celsius";

        [Log]
        public MASTheme Theme
        {
            get => ThemeHelper.Instance.Theme;
            set
            {
                ThemeHelper.Instance.Theme = value;
                logger.LogProperty(this);
            }
        }

        [Log]
        public CultureInfo CurrentCulture
        {
            get => LocaleText.Instance.CurrentCulture;
            set
            {
                LocaleText.Instance.CurrentCulture = value;
                logger.LogProperty(this);
            }
        }

        [Log]
        public bool Celsius
        {
            // The setting named by CELSIUS_SETTING must exist and hold a bool for this cast to
            // succeed.
            get => (bool)Properties.Settings.Default[CELSIUS_SETTING];
            set
            {
                Properties.Settings.Default[CELSIUS_SETTING] = value;
                // Saved at once so the value outlives the process; the change event is raised here
                // because, unlike Theme and CurrentCulture, no singleton reports it.
                Properties.Settings.Default.Save();
                RaisePropertyChanged(nameof(Celsius));
                logger.LogProperty(this);
            }
        }
    }
}
