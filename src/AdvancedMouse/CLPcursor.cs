/*
 * Clips the cursor to the rectangle ConvRect derives from an element and HWnd, and Release frees
 * it; Position reports that rectangle's top-left corner.
 */
using ControlLibrary;
using System.Windows;

namespace AdvancedMouse
{
    internal class CLPcursor
    {
        public static nint HWnd { get; set; } = nint.Zero;

        private static Win32API.RECT clipRect;
        public static Point Position
        {
            get
            {
                return new System.Windows.Point(clipRect.Left, clipRect.Top);
            }
        }

        public static void OnUIElement(UIElement element)
        {
            clipRect = Win32API.ConvRect(element, HWnd);
            Win32API.ClipCursor(ref clipRect);
        }

        public static void Release()
        {
            // A null rectangle lifts the clip entirely.
            Win32API.ClipCursor(nint.Zero);
        }
    }
}
