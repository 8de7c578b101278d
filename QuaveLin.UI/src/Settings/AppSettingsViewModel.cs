/*
 * View model for the settings page: it lists the cultures that have their own resource set,
 * exposes the theme enum values and the assembly's file version, offers a command that starts a
 * process on a fixed download address, and re-raises ThemeHelper's high-contrast flag.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Properties;
using Microsoft.Extensions.Logging;
using Logger = Microsoft.Extensions.Logging.ILogger;
using NotifyObject = QuaveLin.UI.Helpers.NotifyBase;

namespace QuaveLin.UI.Settings
{
    public class AppSettingsViewModel : NotifyObject
    {
        public AppSettingsViewModel(IAppSettings appSettings, ILogger<AppSettingsViewModel> logger)
        {
            AppSettings = appSettings;

            logger.LogDebug("Loading supported cultures");

            // Every culture the runtime knows is probed; with tryParents false, GetResourceSet
            // returns null unless resources exist for exactly that culture, so only cultures with
            // their own localization are added.
            foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                try
                {
                    if (c.Equals(CultureInfo.InvariantCulture)) continue;
                    if (Resources.ResourceManager.GetResourceSet(c, true, false) is null) continue;
                    logger.LogDebug(string.Format("Supported culture: {0}", c));
                    // The object held by AppSettings is added instead of the equal enumerated one,
                    // so the list contains the very instance CurrentCulture returns.
                    if (c.Equals(AppSettings.CurrentCulture))
                    {
                        Cultures.Add(AppSettings.CurrentCulture);
                    }
                    else
                    {
                        Cultures.Add(c);
                    }
                }
                catch (Exception e)
                {
                    // A failure on one culture is logged and the loop goes on with the next.
                    logger.LogError(e, string.Format("Failed processing culture: {0}", c));
                }
            }

            logger.LogDebug("Version reported as " + Version);

            CheckUpdatesCommand = new DelegateCommand(() =>
            {
                logger.LogDebug("Opening download center url");
                Process.Start("https://downloads.example/download/29428/?v=t");
            });

            ThemeHelper.Instance.PropertyChanged += (sender, e) =>
            {
                // Re-raised under the name of this class's own HighContrastEnabled property so
                // bindings to it refresh.
                if (e.PropertyName == nameof(ThemeHelper.Instance.HighContrastEnabled)) RaisePropertyChanged(nameof(ThemeHelper.Instance.HighContrastEnabled));
            };
        }

        public IAppSettings AppSettings { get; }

        public IEnumerable<MASTheme> Themes => Enum.GetValues(typeof(MASTheme)).Cast<MASTheme>();

        public ObservableCollection<CultureInfo> Cultures { get; } = new ObservableCollection<CultureInfo>();

        /// <summary>
        /// Read again on every access from the version resource of the executing assembly's file.
        /// </summary>
        public string Version => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

        public ICommand CheckUpdatesCommand { get; }

        public bool HighContrastEnabled => ThemeHelper.Instance.HighContrastEnabled;
    }
}
