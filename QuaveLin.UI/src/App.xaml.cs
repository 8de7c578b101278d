/*
 * Sets up the Prism application on a Unity container. RegisterTypes hands the container to
 * LoadContainer, which registers the logging, device, feature, view-model factory, prompt and
 * service types. CreateShell then resolves MainWindow from that container. Prism calls
 * RegisterTypes before CreateShell, so the registrations exist by the time MainWindow is resolved.
 * LoadContainer is public and static, so the same registrations can be applied to any Unity
 * container.
 */
using Microsoft.Extensions.Logging;
using QuaveLin.UI.Settings;
using Prism.Ioc;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Unity.Lifetime;
using Unity;
using Prism.Unity;
using NReco.Logging.File;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Devices;
using QuaveLin.UI.Features;
using QuaveLin.UI.FirmwareUpdates;

namespace QuaveLin.UI
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            LoadContainer(containerRegistry.GetContainer());
        }

        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        public static void LoadContainer(IUnityContainer unityContainer)
        {
            // Open generic registration: each ILogger<T> resolves to a new Logger<T>, whose
            // constructor takes the ILoggerFactory instance registered below.
            unityContainer.RegisterType(typeof(ILogger<>), typeof(Logger<>), new TransientLifetimeManager());
            ILoggerFactory loggerFactory = new LoggerFactory();
            // Appends to one log file, rolling over at 10 MiB (10 × 1024 × 1024 = 10,485,760
            // bytes), with MaxRollingFiles set to 2.
            loggerFactory.AddProvider(new FileLoggerProvider("QuaveLin.UI.log", new FileLoggerOptions
            {
                Append = true,
                FileSizeLimitBytes = 10 * 1024 * 1024,
                MaxRollingFiles = 2,
                FormatLogEntry = msg =>
                {
                    StringBuilder sb = new StringBuilder();
                    // Uses local time, not UTC, with seven digits of fractional seconds.
                    sb.Append($"{DateTime.Now:yyyy-MM-ddTHH:mm:ss.fffffff} ");
                    sb.Append($"[{msg.LogLevel}] ");
                    // Keeps only the last segment of the category, so
                    // "QuaveLin.UI.MainPanelViewModel" becomes "MainPanelViewModel".
                    sb.Append($"[{msg.LogName.Split('.').Last()}] ");
                    sb.Append($"{msg.Message} ");
                    // Appending a null exception adds nothing, so entries without an exception end
                    // with the trailing space after the message.
                    sb.Append(msg.Exception);
                    return sb.ToString();
                }
            }));
            // One factory instance, shared by every resolved logger and by AppSettings.
            unityContainer.RegisterInstance(loggerFactory);
            unityContainer.RegisterType<IDispatcher, AppDispatcher>();
            unityContainer.RegisterType<IDevice, Device>();
            // A singleton, so every consumer sees the same device list and selection; IDevice,
            // registered without a lifetime, gives a new Device on each resolve.
            unityContainer.RegisterType<IDeviceList, DeviceList>(TypeLifetime.Singleton);
            // AppSettings is built once here, with a logger taken straight from the factory rather
            // than resolved.
            unityContainer.RegisterInstance<IAppSettings>(new AppSettings(loggerFactory.CreateLogger<AppSettings>()));
            unityContainer.RegisterType<IDeviceFactory, DeviceFactory>();
            unityContainer.RegisterType<IFeatureFactory, FeatureFactory>();
            unityContainer.RegisterType(typeof(IFactory<>), typeof(Factory<>), new TransientLifetimeManager());
            unityContainer.RegisterType(typeof(IViewModelFactory<>), typeof(ViewModelFactory<>), new TransientLifetimeManager());
            unityContainer.RegisterType(typeof(IViewModelFactory<,>), typeof(ViewModelFactory<,>), new TransientLifetimeManager());
            unityContainer.RegisterType(typeof(IFeatureViewModelFactory<,>), typeof(FeatureViewModelFactory<,>), new TransientLifetimeManager());
            unityContainer.RegisterType<IDialogHost, IMASDialogHost>();
            unityContainer.RegisterType<IPrompt<IFirmwareUpdate>, WarningPromptProvider>();
            // Named registrations: a consumer picks a prompt by one of these names, while the
            // firmware-update prompt is registered separately under its generic interface.
            unityContainer.RegisterType<IPrompt, Prompt<Identifies.WarningPrompt>>("Identify");
            unityContainer.RegisterType<IPrompt, Prompt<PerformanceBoosters.WarningPrompt>>("PerformanceBooster");
            unityContainer.RegisterType<IPrompt, Prompt<SecureErases.WarningPrompt>>("SecureErase");
            unityContainer.RegisterType<IPrompt, Prompt<Smarts.WarningPrompt>>("Smart");
            unityContainer.RegisterType<IExportService, CLIExportService>();
            unityContainer.RegisterType<IFileDialogService, FileDialogService>();
        }
    }
}
