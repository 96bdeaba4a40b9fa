using System;
using System.Runtime.InteropServices;

namespace ControlLibrary
{
    public class MouseHookedEventArgs : EventArgs
    {
    }

    public class FontChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// mouseData の上位ワードがホイールの回転量 (WHEEL_DELTA = 120 の倍数)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WheelData
    {
        public short Reserved;
        public short Delta;
    }

    /// <summary>
    /// mouseData の上位ワードが X ボタン番号 (XBUTTON1 = 1, XBUTTON2 = 2)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct XButtonData
    {
        public short Reserved;
        public short Button;
    }

    /// <summary>
    /// MSLLHOOKSTRUCT.flags のビット
    /// </summary>
    [Flags]
    internal enum MouseStateFlag : int
    {
        None = 0,
        Injected = 0x01,
        LowerILInjected = 0x02
    }
}
