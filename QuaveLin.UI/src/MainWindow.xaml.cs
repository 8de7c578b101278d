using QuaveLin.UI.Helpers;
using System;
using System.Windows;
using System.Windows.Interop;

namespace QuaveLin.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// MainWindow with DialogHost for MaterialDesignInXAML to use.
    /// </summary>
    public partial class MainWindow : Window
    {
        // the window's handle
        private IntPtr hwnd;

        // the window's source
        private HwndSource hsource;

        /// <summary>
        /// Constructor for window.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On load, we need to disable maximization when we become too large.
        /// </summary>
        /// <param name="e">The event args for this event.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The handle exists only once the source is initialized, which is why the hook is
            // added here and not in the constructor.
            HwndSource hwndSource = (HwndSource)PresentationSource.FromVisual(this);
            hwndSource.AddHook(WindowHelpers.HandleMaxWindow);
        }

        /// <summary>
        /// Anywhere that is dragged on the application, the window will move. 
        /// We don't want that when the buttons are pressed, so we reverse the logic.
        /// </summary>
        /// <param name="sender">Unused <see cref="object"/>.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/>.</param>
        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                // DragMove is called only for the left button; calling it for other buttons would
                // throw, since DragMove needs the left button held.
                DragMove();
            }
        }

        // windows messages receieved
        private const int WM_DWMCOMPOSITIONCHANGED = 0x031E;
        /// <summary>
        /// Both messages can signal a change in high-contrast mode, so either one triggers a
        /// re-read of the setting.
        /// </summary>
        private const int WM_THEMECHANGED = 0x031A;

        /// <summary>
        /// Event that allows for a window to become loaded and provide the hwnd and the hsource.
        /// </summary>
        /// <param name="sender">Unused <see cref="object"/>.</param>
        /// <param name="e">Unused <see cref="object"/>.</param>
        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            hwnd = new WindowInteropHelper(this).Handle;
            // A zero handle means the window has no source yet, and the hook below could not be
            // attached.
            if (hwnd == IntPtr.Zero)
                throw new InvalidOperationException("Could not get window handle.");

            hsource = HwndSource.FromHwnd(hwnd);
            hsource.AddHook(WndProc);
        }

        /// <summary>
        /// Handles Windows messages.
        /// </summary>
        /// <remarks>
        /// This method specifically updates the application theme for contrast
        /// for users who do, in fact need that.
        /// </remarks>
        /// <param name="hwnd">The window handle.</param>
        /// <param name="msg">The Windows message to handle.</param>
        /// <param name="wParam">WPARAM</param>
        /// <param name="lParam">LPARAM</param>
        /// <param name="handled">The message handler</param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_THEMECHANGED || msg == WM_DWMCOMPOSITIONCHANGED)
            {
                // SystemParameters.HighContrast is read fresh on every message, so the theme
                // follows the current system state.
                Settings.ThemeHelper.Instance.HighContrastEnabled = System.Windows.SystemParameters.HighContrast;
                // The message is left unhandled, so normal window processing still runs.
                return IntPtr.Zero;
            }

            return IntPtr.Zero;
        }
    }
}
