/*
 * Reads and moves the system cursor and samples screen pixel colors through Win32 calls;
 * element-relative moves reuse ConvRect with the HWnd shared from CLPcursor.
 */
using ControlLibrary;
using System.Windows;
using System.Windows.Media;
using static ControlLibrary.Win32API;

namespace AdvancedMouse
{
    public class MouseControling
    {

        public static Point GetPosition
        {
            get { Win32API.POINT pointer = new POINT();
                GetCursorPos(ref pointer);
                return new Point { X = pointer.x, Y = pointer.y };
            }
        }

        public static void SetOnUIElement(Point point, UIElement element)
        {
            Win32API.RECT rect = Win32API.ConvRect(element, CLPcursor.HWnd);
            // The point is an offset from the rectangle's top-left, e.g. (10,5) on a rectangle at
            // (200,100) puts the cursor at (210,105).
            Win32API.SetCursorPos((int)(rect.Left + point.X), (int)(rect.Top + point.Y));
        }

        public static Color PixelUnderMouse()
        {
            Win32API.POINT pointer = new POINT();
            GetCursorPos(ref pointer);
            return PixelUnderMouse(pointer.x, pointer.y);
        }

        public static Color PixelUnderMouse(int x, int y)
        {
            var hdc = GetWindowDC(nint.Zero);
            var color = GetPixel(hdc, x, y);
            ReleaseDC(nint.Zero, hdc);

            // GetPixel returns a COLORREF laid out as 0x00BBGGRR, so red is the low byte and blue
            // sits in bits 16 to 23.
            return Color.FromRgb((byte)(color & 0xFF), (byte)((color >> 8) & 0xFF), (byte)((color >> 16) & 0xFF));
        }

        public static Color PixelColor(Point point)
            => PixelUnderMouse((int)point.X, (int)point.Y);
    }
}
