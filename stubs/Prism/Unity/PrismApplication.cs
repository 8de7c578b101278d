// Stands in for Prism's Prism.Unity.PrismApplication (Prism is not served by the registry).
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Unity;

namespace Prism.Unity
{
    /// <summary>
    /// On startup builds a Unity container holding a single <see cref="IEventAggregator"/>, makes
    /// it the <see cref="ContainerLocator"/>'s, lets the application register its types, then
    /// shows the shell as the main window.
    /// </summary>
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainerExtension(new UnityContainer());
            // Built here, on the UI thread, so that UIThread subscribers are called on it.
            container.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());
            ContainerLocator.Container = container;
            Container = container;
            RegisterTypes(container);
            var shell = CreateShell();
            if (shell != null)
            {
                MainWindow = shell;
                shell.Show();
            }
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();
    }
}
