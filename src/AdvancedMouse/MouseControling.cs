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
            // The offset is added to the element's rectangle corner, so a point of 0,0 lands on
            // the element's top-left.
            Win32API.SetCursorPos((int)(rect.Left + point.X), (int)(rect.Top + point.Y));
        }

        public static Color PixelUnderMouse()
        {
            Win32API.POINT pointer = new POINT();
            GetCursorPos(ref pointer);
            return PixelUnderMouse((int)pointer.x, (int)pointer.y);
        }

        /// <summary>
        /// Reads the screen pixel at x and y through the device context of the whole screen.
        /// </summary>
        public static Color PixelUnderMouse(int x, int y)
        {
            Point point = new Point { X = x, Y = y };
            var hdc = GetWindowDC(nint.Zero);
            var color = GetPixel(hdc, (int)point.X, (int)point.Y);
            // The device context is released right after the read so it is not held between calls.
            var rel = ReleaseDC(nint.Zero, hdc);

            byte[] buffer = new byte[4];
            // GetPixel packs the colour as 0x00BBGGRR, so red sits in the low byte; for 0x00336699
            // this gives R 0x99, G 0x66, B 0x33.
            buffer[1] = (byte)(((color >> 0) & 0xFF));
            buffer[2] = (byte)(((color >> 8) & 0xFF));
            buffer[3] = (byte)(((color >> 16) & 0xFF));
            return Color.FromRgb(buffer[1], buffer[2], buffer[3]);
        }

        /// <summary>
        /// Same read as PixelUnderMouse, taking a Point whose coordinates are cut to whole pixels.
        /// </summary>
        public static Color PixelColor(Point point)
        {
            var hdc = GetWindowDC(nint.Zero);
            var color = GetPixel(hdc, (int)point.X, (int)point.Y);
            var rel = ReleaseDC(nint.Zero, hdc);

            byte[] buffer = new byte[4];
            buffer[1] = (byte)(((color >> 0) & 0xFF));
            buffer[2] = (byte)(((color >> 8) & 0xFF));
            buffer[3] = (byte)(((color >> 16) & 0xFF));
            return Color.FromRgb(buffer[1], buffer[2], buffer[3]);
        }
    }
}
