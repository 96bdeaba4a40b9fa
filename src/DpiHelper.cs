using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace ControlLibrary
{
    internal static class DpiMethods
    {
        public enum MonitorDefaultTo
        {
            Null = 0,
            Primary = 1,
            Nearest = 2
        }

        [DllImport("user32.dll")]
        public static extern nint MonitorFromWindow(nint hwnd, MonitorDefaultTo dwFlags);

        [DllImport("shcore.dll")]
        public static extern int GetDpiForMonitor(nint hmonitor, MonitorDpiType dpiType, ref uint dpiX, ref uint dpiY);
    }

    internal static class DpiHelper
    {
        /// <summary>
        /// ウインドウが表示されているモニターの拡大率 (144 DPI なら 1.5)
        /// </summary>
        public static double GetDisplayScaleFactor(nint hwnd)
            => (double)HwndSource.FromHwnd(hwnd).GetDpi().X / Dpi.Default.X;
    }
}
