using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ControlLibrary
{
    public delegate void MouseHookedEventHandler(object sender, MouseHookedEventArgs e);
    public delegate void EventTalkingHandler(object sender, TalkingArgs e);
    public delegate void EventListenHandler(object sender, ListenArgs e);
    public delegate void EventFontChangedHandler(object sender, FontChangedEventArgs e);

    public enum RingType
    {
        Dotted,
        Arc,
        Solid
    }

    public enum PlayStyle
    {
        Check,
        Top,
        Last,
        Other
    }

    public enum MouseMessage
    {
        /// <summary>
        /// The values are the Windows mouse message numbers, so a hooked message can be cast
        /// straight to this enum.
        /// </summary>
        Move = 0x0200,
        LDown = 0x0201,
        LUp = 0x0202,
        RDown = 0x0204,
        RUp = 0x0205,
        MDown = 0x0207,
        MUp = 0x0208,
        Wheel = 0x020A,
        XDown = 0x020B,
        XUp = 0x020C
    }

    public enum WheelDirection
    {
        None = 0,
        Forward = 1,
        Backward = -1
    }

    [Flags]
    public enum StockIconOptions : uint
    {
        Small = 0x00000001,             // Get small version, icon must be released by caller
        Handle = 0x00000100,            // Get the icon handle, hIcon must be released with DestroyIcon.
        SystemIndex = 0x00004000,       // pIndex will return the system image list icon index value. Can be combined with SIGDBF_SMALLICON or SIGDBF_SHELLSIZE. If hIcon is requested with SIGDBF_SYSICONINDEX, SIGDBF_HANDLE will also need to request to retrieve the icon handle.
        LinkOverlay = 0x00008000,       // Add the link overlay to the icon.
        Selected = 0x00010000,          // Blend the icon with the system highlight color.
        ShellSize = 0x00000004          // Get the shell-sized icon. If the icon size was not specified with SHGSI_LARGEICON or SHGSI_SMALLICON,
        // then the icon is retrieved using SIGDBF_LARGEICON. This flag cannot be combined with SIGDBF_LARGEICON or SIGDBF_SMALLICON.
    }
    enum MonitorDpiType
    {
        EffectiveDpi = 0,
        AngularDpi = 1,
        RawDpi = 2,
        Default = EffectiveDpi
    }
    [Flags]
    public enum TASKDIALOG_ICONS
    {
        /// <summary>
        /// Each value is a negative resource id truncated to 16 bits, so 0xFFFF is -1 and 0xFFFC is
        /// -4.
        /// </summary>
        TD_WARNING_ICON = 0xFFFF, /* MAKEINTRESOURCE(-1) */
        TD_ERROR_ICON = 0xFFFE, /* MAKEINTRESOURCE(-2) */
        TD_INFORMATION_ICON = 0xFFFD, /* MAKEINTRESOURCE(-3) */
        TD_SHIELD_ICON = 0xFFFC  /* MAKEINTRESOURCE(-4) */
    }
    public delegate int TaskDialogCallback(nint hwnd, uint uNotification, nint wparam, nint lparam, nint data);
    public static class TaskMethods
    {
        private const int UserMessage = 0x400;

        /// <summary>
        /// 0x400 + 102 = 1126, the task dialog message that presses a button as if the user clicked
        /// it.
        /// </summary>
        public const int ClickButton = UserMessage + 102;

        [DllImport("comctl32.dll", EntryPoint = "TaskDialogIndirect", SetLastError = true)]
        public static extern nint TaskDialogIndirect([In] ref TASKDIALOGCONFIG pTaskConfig, out int pnButton,
          out int pnRadioButton, [MarshalAs(UnmanagedType.Bool)] out bool pfverificationFlagChecked);
    }

    [Flags]
    public enum TASKDIALOG_RESULT
    {
        TDCBF_OK_BUTTON = 0x0001,
        TDCBF_YES_BUTTON = 0x0002,
        TDCBF_NO_BUTTON = 0x0004,
        TDCBF_CANCEL_BUTTON = 0x0008,
        TDCBF_RETRY_BUTTON = 0x0010,
        TDCBF_CLOSE_BUTTON = 0x0020
    }
    /// <summary>
    /// Fields follow the native mouse hook structure in order, so reordering fields or changing their
    /// types breaks the marshalled layout; ExtraInfo is aligned as natively, at 20 in a 32-bit
    /// process and at 24 in a 64-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MouseState
    {
        public Point Point;
        /// <summary>
        /// WheelData and XButtonData read the same four bytes at offset 8; the message kind
        /// decides which view is meaningful, Wheel for one, XDown or XUp for the other.
        /// </summary>
        public WheelData WheelData;
        public XButtonData XButtonData => new XButtonData { Reserved = WheelData.Reserved, Button = WheelData.Delta };
        public MouseStateFlag Flag;
        public int Time;
        public nint ExtraInfo;

    }
}

namespace NotifyIconMsg
{
    public enum ToolTipIconEx
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }
}

namespace FileThumbnail
{
    [Flags]
    public enum ThumbnailType
    {
        Icon = 0x1,
        Thumbnail = 0x2,
        /// <summary>
        /// Any is 0x3, so it matches a request for either an icon or a thumbnail.
        /// </summary>
        Any = Icon | Thumbnail
    }
}
