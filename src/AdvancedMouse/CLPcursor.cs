using ControlLibrary;
using System.Windows;

namespace AdvancedMouse
{
    /// <summary>
    /// Confines the pointer to an element's screen rectangle and frees it again; HWnd must be set
    /// before OnUIElement is used.
    /// </summary>
    internal class CLPcursor
    {
        public static nint HWnd { get; set; } = nint.Zero;

        private static Win32API.RECT myrect;
        public static Point Position
        {
            get
            {
                // Top-left corner of the last clip rectangle, not the live pointer position.
                return new System.Windows.Point(myrect.Left, myrect.Top);
            }
        }

        public static void OnUIElement(UIElement element)
        {
            myrect = Win32API.ConvRect(element, HWnd);
            ControlLibrary.Win32API.ClipCursor(ref myrect);
        }

        public static void Release()
        {
            // Passing a null rectangle lifts the clip entirely.
            ControlLibrary.Win32API.ClipCursor(nint.Zero);
        }
    }
}
