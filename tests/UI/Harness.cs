using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using Prism.Events;
using QuaveLin.UI;
using QuaveLin.UI.Devices;
using QuaveLin.UI.FirmwareUpdates;
using QuaveLin.UI.Helpers;
using QuaveLin.UI.Settings;
using Unity;
using Unity.Lifetime;

namespace QuaveLin.Tests.UI
{
    /// <summary>
    /// The program's container as App.LoadContainer fills it. App derives from the WPF Application,
    /// which Mono lacks, so the registrations are repeated here; only what needs WPF is a double:
    /// dispatcher, prompts (views in a dialog host), file dialog and the settings object (its
    /// constructor starts the theme helper).
    /// </summary>
    sealed class Harness : IDisposable
    {
        public const string DrivesVariable = "TOOLKIT_DRIVES";

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "ui-" + Guid.NewGuid().ToString("N"));
        public IUnityContainer Container { get; } = new UnityContainer();
        public Answer Prompt { get; } = new Answer();
        public SaveTo Dialog { get; } = new SaveTo();

        public Harness()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable(DrivesVariable, Folder);
            var c = Container;
            // The Prism application registers the aggregator before RegisterTypes.
            c.RegisterInstance<IEventAggregator>(new EventAggregator());
            c.RegisterType(typeof(ILogger<>), typeof(Logger<>), new TransientLifetimeManager());
            c.RegisterInstance<ILoggerFactory>(new LoggerFactory());
            c.RegisterType<IDispatcher, Direct>();
            c.RegisterType<IDevice, Device>();
            c.RegisterType<IDeviceList, DeviceList>(TypeLifetime.Singleton);
            c.RegisterInstance<IAppSettings>(NewAppSettings());
            c.RegisterType<IDeviceFactory, DeviceFactory>();
            c.RegisterType<IFeatureFactory, FeatureFactory>();
            c.RegisterType(typeof(IFactory<>), typeof(Factory<>), new TransientLifetimeManager());
            c.RegisterType(typeof(IViewModelFactory<>), typeof(ViewModelFactory<>), new TransientLifetimeManager());
            c.RegisterType(typeof(IViewModelFactory<,>), typeof(ViewModelFactory<,>), new TransientLifetimeManager());
            c.RegisterType(typeof(IFeatureViewModelFactory<,>), typeof(FeatureViewModelFactory<,>), new TransientLifetimeManager());
            c.RegisterInstance<IPrompt<IFirmwareUpdate>>(Prompt);
            foreach (var name in new[] { "Identify", "PerformanceBooster", "SecureErase", "Smart" })
                c.RegisterInstance<IPrompt>(name, Prompt);
            c.RegisterType<IExportService, CLIExportService>();
            c.RegisterInstance<IFileDialogService>(Dialog);
        }

        /// <summary>
        /// Writes "name.drive" with the given key=value lines and a data file of the given size.
        /// </summary>
        public string Drive(string name, long dataSize, params string[] lines)
        {
            File.WriteAllBytes(Path.Combine(Folder, name + ".bin"), Enumerable.Repeat((byte)0x5A, (int)dataSize).ToArray());
            var file = Path.Combine(Folder, name + ".drive");
            File.WriteAllLines(file, new[] { "data=" + name + ".bin" }.Concat(lines));
            return file;
        }

        public T Resolve<T>() => Container.Resolve<T>();

        public async Task<IDeviceList> Scan()
        {
            var devices = Resolve<IDeviceList>();
            await devices.Scan();
            return devices;
        }

        /// <summary>
        /// AppSettings without its constructor, whose only work is to follow the theme helper (WPF).
        /// </summary>
        public static AppSettings NewAppSettings()
        {
            var settings = (AppSettings)FormatterServices.GetUninitializedObject(typeof(AppSettings));
            var fields = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(AppSettings).GetField("logger", fields).SetValue(settings, new LoggerFactory().CreateLogger<AppSettings>());
            typeof(AppSettings).GetField("CELSIUS_SETTING", fields).SetValue(settings, "Celsius");
            return settings;
        }

        public void Dispose()
        {
            foreach (var device in Resolve<IDeviceList>().ToList())
                device.Dispose();
            Environment.SetEnvironmentVariable(DrivesVariable, null);
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// Runs the test on one thread that takes every continuation in turn, as the program's
        /// dispatcher does; without it the device list's event handlers would run side by side.
        /// </summary>
        public static void OnUIThread(Func<Task> test)
        {
            var previous = SynchronizationContext.Current;
            var thread = new UIThread();
            SynchronizationContext.SetSynchronizationContext(thread);
            try
            {
                var run = test();
                run.ContinueWith(_ => thread.End(), TaskScheduler.Default);
                foreach (var (callback, state) in thread.Queue.GetConsumingEnumerable())
                    callback(state);
                run.GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        sealed class UIThread : SynchronizationContext
        {
            public readonly BlockingCollection<(SendOrPostCallback, object)> Queue = new BlockingCollection<(SendOrPostCallback, object)>();

            // What is posted after the test has ended is dropped, as it is when a window closes.
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (Queue)
                    if (!Queue.IsAddingCompleted)
                        Queue.Add((d, state));
            }

            public void End()
            {
                lock (Queue)
                    Queue.CompleteAdding();
            }
        }

        public static async Task Until(Func<bool> condition, int seconds = 20)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !condition(); await Task.Delay(20))
                if (DateTime.UtcNow > end)
                    throw new TimeoutException();
        }
    }

    /// <summary>
    /// Stands for a prompt in the dialog host: answers with Result (null = declined) and counts.
    /// </summary>
    sealed class Answer : IPrompt, IPrompt<IFirmwareUpdate>
    {
        public object Result;
        public int Shown;

        public Task<object> Show() { Shown++; return Task.FromResult(Result); }

        public Task<object> Show(IFirmwareUpdate item) => Show();
    }

    /// <summary>
    /// Stands for the save dialog: "OK" with Path, or cancelled when Path is null.
    /// </summary>
    sealed class SaveTo : IFileDialogService
    {
        public string Path { get; set; }

        public bool ShowDialog(string filter, string fileName) => Path != null;
    }

    /// <summary>
    /// Stands for the application dispatcher: the test thread plays the UI thread.
    /// </summary>
    sealed class Direct : IDispatcher
    {
        public Task Invoke(Func<Task> callback, DispatcherPriority priority) => callback();
    }
}
