/*
 * Process-wide theme manager reached through the static Instance: it swaps one theme resource
 * dictionary in the application's merged dictionaries, saves the chosen theme to user settings,
 * and while high contrast is on shows the HighContrast theme instead of the chosen one. Loaded
 * dictionaries are cached by URI, so switching back reuses the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Property = QuaveLin.UI.Properties.Settings;
using NotifyObject = QuaveLin.UI.Helpers.NotifyBase;

namespace QuaveLin.UI.Settings
{
    public class ThemeHelper : NotifyObject
    {
        public ThemeHelper()
        {
            // A null stored value becomes the enum default; if that equals the field's default,
            // Theme's setter loads nothing, so the HighContrastEnabled assignment below is what
            // loads a theme at startup, since its setter always calls LoadTheme.
            // Application.Current must exist when Instance is first used.
            Theme = ((MASTheme?)Property.Default[THEME_SETTING]).GetValueOrDefault();
            HighContrastEnabled = SystemParameters.HighContrast;
        }

        private static readonly string THEME_SETTING = nameof(Theme);
        private static readonly string HighContrastTheme = "HighContrast";

        public static ThemeHelper Instance { get; } = new ThemeHelper();

        private ResourceDictionary activeTheme;
        private MASTheme theme;
        private bool highContrastEnabled;
        private readonly Dictionary<Uri, ResourceDictionary> themeCache = new Dictionary<Uri, ResourceDictionary>();

        public MASTheme Theme
        {
            get => theme;
            set
            {
                // Only a real change reloads and saves the theme; high contrast keeps its own.
                if (!SetProperty(ref theme, value)) return;
                if (!highContrastEnabled) LoadTheme(theme);
                Property.Default[THEME_SETTING] = theme;
                Property.Default.Save();
            }
        }

        ResourceDictionary LoadTheme(Uri uri)
        {
            // Each theme file is loaded at most once per process; later requests for the same URI
            // return the cached dictionary.
            if (themeCache.TryGetValue(uri, out ResourceDictionary resource)) return resource;
            resource = (ResourceDictionary)Application.LoadComponent(uri);
            themeCache[uri] = resource;
            return resource;
        }

        private void LoadTheme(MASTheme theme)
        {
            LoadTheme($"{theme}");
        }

        private void LoadTheme(string themeName)
        {
            // For "HighContrast" this gives
            // "/QuaveLin.UI;component/Resources/HighContrast/Theme.HighContrast.xaml".
            Uri themeUri = new Uri($"/{nameof(QuaveLin)}.{nameof(UI)};component/Resources/{themeName}/Theme.{themeName}.xaml", UriKind.Relative);

            // If a dictionary with this Source is already merged, nothing changes; otherwise the
            // new one is added before the previous active one is removed, and it becomes the
            // active theme.
            if (Application.Current.Resources.MergedDictionaries.Any(d => d.Source == themeUri)) return;

            var resource = LoadTheme(themeUri);
            Application.Current.Resources.MergedDictionaries.Add(resource);
            if (!(activeTheme is null)) Application.Current.Resources.MergedDictionaries.Remove(activeTheme);
            activeTheme = resource;
        }

        public bool HighContrastEnabled
        {
            get => highContrastEnabled;
            set
            {
                // This setter loads a theme even when the value is unchanged; LoadTheme returns
                // early if that dictionary is already merged.
                SetProperty(ref highContrastEnabled, value);

                if (value)
                    LoadTheme(HighContrastTheme);

                else LoadTheme(Theme);
            }
        }
    }
}
