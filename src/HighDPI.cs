/*
 * Reads display DPI for WPF windows, either from the scale WPF applies to a visual or per monitor
 * through the Win32 API, and packs it into the Dpi value type.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using static ControlLibrary.DpiMethods;
using static ControlLibrary.DpiHelperMethods;

namespace ControlLibrary
{
    internal static class DpiHelperMethods
    {
        /// <summary>
        /// Version 6.3 is Windows 8.1, the first version with GetDpiForMonitor; older systems get
        /// Dpi.Default from GetDpi.
        /// </summary>
        public static bool IsSupported => (Environment.OSVersion.Version >= new Version(6, 3, 0));
        
        public static Dpi GetSystemDpi(this Visual visual)
        {
            var presentationSource = PresentationSource.FromVisual(visual);
            if(presentationSource is not null && presentationSource.CompositionTarget is not null)
            {
                // TransformToDevice scales device-independent units to pixels, so a factor of 1.5
                // gives 96 * 1.5 = 144 on that axis.
                return new Dpi((uint)(Dpi.Default.X * presentationSource.CompositionTarget.TransformToDevice.M11),
                                        (uint)(Dpi.Default.Y * presentationSource.CompositionTarget.TransformToDevice.M22));
            }
            // Used when the visual is not attached to a presentation source, such as before its
            // window is shown.
            return Dpi.Default;
        }

        // https://msdn.microsoft.com/en-us/library/windows/desktop/dn280510(v=vs.85).aspx
        public static Dpi GetDpi(this HwndSource hwndSource, MonitorDpiType dpiType = MonitorDpiType.EffectiveDpi)
        {
            if(false == IsSupported)
            {
                return Dpi.Default;
            }
            // Nearest picks the closest monitor even when the window lies off every screen.
            var monitor = MonitorFromWindow(hwndSource.Handle, MonitorDefaultTo.Nearest);
            uint dpiX = 1, dpiY = 1;
            GetDpiForMonitor(monitor, dpiType, ref dpiX, ref dpiY);
            
            return new Dpi(dpiX, dpiY);
        }
    }

    internal struct Dpi
    {
        public static readonly Dpi Default = new(96,96);

        public uint X { get; set; } = default;
        public uint Y { get; set; } = default;

        public Dpi(uint x, uint y) : this()
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(Dpi dpi1, Dpi dpi2) => dpi1.X == dpi2.X && dpi1.Y == dpi2.Y;
        public static bool operator !=(Dpi dpi1, Dpi dpi2) => !(dpi1 == dpi2);

        public bool Equals(Dpi other) => X == other.X && Y == other.Y;

        public override bool Equals(object? obj) => obj is Dpi dpi && Equals(dpi);

        public override int GetHashCode() => (int)(X * 397) ^ (int)Y;

        public override string ToString() => $"[X={X},Y={Y}]";
    }

    internal static class IntPtrExtensions
    {
        /// <summary>
        /// Splits a packed 32-bit value: 0x00780050 gives low word 0x0050 (80) and high word 0x0078
        /// (120).
        /// </summary>
        public static ushort ToLoWord(this IntPtr dword) => (ushort)((uint)dword & 0xffff);

        public static ushort ToHiWord(this IntPtr dword) => (ushort)((uint)dword >> 16);
    }
}
