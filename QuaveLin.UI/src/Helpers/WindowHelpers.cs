using System;
using System.Runtime.InteropServices;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Window message hooks for a window without the system frame.
    /// </summary>
    public static class WindowHelpers
    {
        private const int WM_GETMINMAXINFO = 0x0024;
        private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        /// <summary>
        /// Keeps a maximized window inside the work area of its monitor, so it does not cover the
        /// taskbar.
        /// </summary>
        public static IntPtr HandleMaxWindow(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Other messages are returned unhandled, so the default window procedure processes
            // them.
            if (msg != WM_GETMINMAXINFO)
                return IntPtr.Zero;

            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
            // cbSize must hold the struct's size before GetMonitorInfo fills it.
            var monitorInfo = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            // Without a monitor or its info, the system's default maximized bounds are kept.
            if (monitor == IntPtr.Zero || !GetMonitorInfo(monitor, ref monitorInfo))
                return IntPtr.Zero;

            var minMaxInfo = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            RECT work = monitorInfo.rcWork;
            RECT area = monitorInfo.rcMonitor;
            // The maximized position is relative to the monitor, the size is the work area's.
            minMaxInfo.ptMaxPosition.x = work.left - area.left;
            minMaxInfo.ptMaxPosition.y = work.top - area.top;
            // Example: a 1920x1080 monitor at 0,0 with a 1920x1040 work area gives position 0,0
            // and size 1920x1040.
            minMaxInfo.ptMaxSize.x = work.right - work.left;
            minMaxInfo.ptMaxSize.y = work.bottom - work.top;
            // Writes the changes back into the system's buffer; handled stops further processing
            // of the message.
            Marshal.StructureToPtr(minMaxInfo, lParam, true);
            handled = true;
            return IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Field order must match the native layout, because the struct is marshaled from and to
        /// lParam.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
        }
    }
}
