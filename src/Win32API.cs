/*
 * Gathers user32, gdi32, kernel32 and uxtheme imports together with the native structures and
 * message constants they need, plus helpers that combine those calls for WPF windows. The helpers
 * send a string by WM_COPYDATA, read a window's DPI scale, convert an element's bounds to screen
 * pixels, remove a window's title-bar icon, and intercept the messages that open the system menu.
 * They also save and restore a window's position as text. The helpers reach window styles through
 * GetWindowLongPtr and SetWindowLongPtr, which choose the right native entry point for the process
 * bitness.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ControlLibrary
{
    /// <summary>
    /// Win32 の宣言と、それを使う小さなヘルパー
    /// </summary>
    public static class Win32API
    {
        #region 構造体・定数

        /// <summary>
        /// Edges in pixels. ConvRect fills Right and Bottom as left or top plus the size, so Right
        /// minus Left is the width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// GetIconInfo fills hbmMask and hbmColor with new bitmaps that the caller owns and must
        /// release with DeleteObject. CreateIconIndirect builds an icon or cursor from the same
        /// structure, and the hotspot fields apply only when fIcon is false.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IconInfo
        {
            [MarshalAs(UnmanagedType.Bool)]
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public nint hbmMask;
            public nint hbmColor;
        }

        /// <summary>
        /// cbSize must be set to Marshal.SizeOf of this struct before GetComboBoxInfo is called, or
        /// the call fails.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COMBOBOXINFO
        {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public int stateButton;
            public nint hwndCombo;
            public nint hwndItem;
            public nint hwndList;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            public nint hwndFrom;
            public nint idFrom;
            public int code;
        }

        /// <summary>
        /// Read from the lParam of a custom-draw notification. hdr comes first, so a pointer can be
        /// read as NMHDR to check code before the whole struct is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NMCUSTOMDRAW
        {
            public NMHDR hdr;
            public int dwDrawStage;
            public nint hdc;
            public RECT rc;
            public nint dwItemSpec;
            public uint uItemState;
            public nint lItemlParam;
        }

        /// <summary>
        /// Signature for the window procedure that WNDCLASS registers.
        /// </summary>
        public delegate nint WndProc(nint hWnd, uint msg, nint wParam, nint lParam);

        /// <summary>
        /// Unicode layout matching RegisterClassW. The marshaled lpfnWndProc pointer does not keep
        /// the delegate alive, so the caller must hold a reference for as long as windows of the
        /// class exist.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WNDCLASS
        {
            public uint style;
            public WndProc lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public nint hInstance;
            public nint hIcon;
            public nint hCursor;
            public nint hbrBackground;
            public string lpszMenuName;
            public string lpszClassName;
        }

        /// <summary>
        /// BeginPaint fills this and EndPaint must get the same instance back. The 32 reserved
        /// bytes keep the managed size equal to the native one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public nint hdc;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fErase;
            public RECT rcPaint;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fRestore;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fIncUpdate;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] rgbReserved;
        }

        /// <summary>
        /// Built only inside SendCopyData, which owns and frees lpData.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public nint dwData;
            public int cbData;
            public nint lpData;
        }

        public enum ShowWindowCommands
        {
            Restore = 9
        }

        /// <summary>
        /// Passed as hWndInsertAfter to SetWindowPos to put a window above all non-topmost windows.
        /// </summary>
        public const nint HWND_TOPMOST = -1;
        public const int GWL_STYLE = -16;
        /// <summary>
        /// Style bits changed through GetWindowLongPtr and SetWindowLongPtr with GWL_STYLE.
        /// </summary>
        public const int WS_MINIMIZEBOX = 0x00020000;
        public const int WS_MAXIMIZEBOX = 0x00010000;
        public const uint WM_PAINT = 0x000F;
        public const uint WM_ERASEBKGND = 0x0014;
        public const uint WM_SYSCOMMAND = 0x0112;

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_DLGMODALFRAME = 0x0001;
        private const uint WM_SETICON = 0x0080;
        private const uint WM_COPYDATA = 0x004A;
        /// <summary>
        /// For this message wParam holds the hit-test code of the point that was clicked.
        /// </summary>
        private const int WM_NCRBUTTONUP = 0x00A5;
        private const int HTCAPTION = 2;
        private const int HTSYSMENU = 3;
        /// <summary>
        /// SystemMenu compares these after masking off the low four bits of wParam.
        /// </summary>
        private const int SC_MOUSEMENU = 0xF090;
        private const int SC_KEYMENU = 0xF100;
        /// <summary>
        /// Flags that tell SetWindowPos to keep the current size and position, so only z-order or
        /// frame changes apply.
        /// </summary>
        public const uint SWP_NOSIZE = 0x0001;
        public const uint SWP_NOMOVE = 0x0002;
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_FRAMECHANGED = 0x0020;

        #endregion

        #region P/Invoke

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        public static extern int SetWindowTheme(nint hWnd, string pszSubAppName, string pszSubIdList);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPos(nint hWnd, nint hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// The 64-bit user32 exports both the *LongPtr and the *Long entries. The wrappers below
        /// pick one by IntPtr.Size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW", SetLastError = true)]
        private static extern nint GetWindowLongPtr64(nint hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongW", SetLastError = true)]
        private static extern int GetWindowLong32(nint hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
        private static extern nint SetWindowLongPtr64(nint hWnd, int nIndex, nint dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongW", SetLastError = true)]
        private static extern int SetWindowLong32(nint hWnd, int nIndex, int dwNewLong);

        // 32 ビット版 user32 には *LongPtr の入口がないため振り分ける
        public static nint GetWindowLongPtr(nint hWnd, int nIndex)
            => IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : GetWindowLong32(hWnd, nIndex);

        /// <summary>
        /// On 32-bit, nint is 32 bits wide, so the cast to int drops nothing.
        /// </summary>
        public static nint SetWindowLongPtr(nint hWnd, int nIndex, nint dwNewLong)
            => IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, nIndex, dwNewLong) : SetWindowLong32(hWnd, nIndex, (int)dwNewLong);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool InvalidateRect(nint hWnd, nint lpRect, [MarshalAs(UnmanagedType.Bool)] bool bErase);

        /// <summary>
        /// Confines the cursor to the given screen rectangle in pixels. The nint overload with zero
        /// releases it.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ClipCursor(ref RECT lpRect);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ClipCursor(nint lpRect);

        [DllImport("user32.dll")]
        public static extern nint CopyIcon(nint hIcon);

        [DllImport("user32.dll", EntryPoint = "LoadCursorW")]
        public static extern nint LoadCursor(nint hInstance, nint lpCursorName);

        /// <summary>
        /// SetLastError is set, so Marshal.GetLastWin32Error reports why a false result failed.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetSystemCursor(nint hcur, uint id);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetIconInfo(nint hIcon, ref IconInfo piconinfo);

        [DllImport("user32.dll")]
        public static extern nint CreateIconIndirect(ref IconInfo piconinfo);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(nint hObject);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyIcon(nint hIcon);

        [DllImport("gdi32.dll")]
        public static extern int SetTextColor(nint hdc, int crColor);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetComboBoxInfo(nint hwndCombo, ref COMBOBOXINFO pcbi);

        /// <summary>
        /// Returns nonzero while the window is minimized. Pairing it with ShowWindow and
        /// ShowWindowCommands.Restore brings the window back.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int IsIconic(nint hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(nint hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(nint hWnd);

        /// <summary>
        /// Blocks until the target window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern nint SendMessage(nint hWnd, uint Msg, nint wParam, nint lParam);

        /// <summary>
        /// Private overload that marshals COPYDATASTRUCT by reference for SendCopyData.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        private static extern nint SendMessage(nint hWnd, uint Msg, nint wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// 96 at 100 percent scaling. GetDpiMagnification divides by the logical DPI.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetDpiForWindow(nint hwnd);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandleW", CharSet = CharSet.Unicode)]
        public static extern nint GetModuleHandle(string lpModuleName);

        /// <summary>
        /// Returns the class atom, or 0 on failure with the cause in Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern ushort RegisterClass(ref WNDCLASS lpWndClass);

        [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern nint CreateWindowEx(uint dwExStyle, string lpClassName, string lpWindowName, uint dwStyle,
            int x, int y, int nWidth, int nHeight, nint hWndParent, nint hMenu, nint hInstance, nint lpParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DestroyWindow(nint hWnd);

        /// <summary>
        /// A custom WndProc hands unhandled messages here.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DefWindowProcW")]
        public static extern nint DefWindowProc(nint hWnd, uint msg, nint wParam, nint lParam);

        /// <summary>
        /// Every BeginPaint, typically made while handling WM_PAINT, must be matched by EndPaint
        /// with the same PAINTSTRUCT.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern nint BeginPaint(nint hWnd, out PAINTSTRUCT lpPaint);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EndPaint(nint hWnd, ref PAINTSTRUCT lpPaint);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(ref POINT lpPoint);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// A DC from GetWindowDC covers the whole window, including its frame, and must be returned
        /// with ReleaseDC. GetPixel gives a COLORREF with red in the low byte.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern nint GetWindowDC(nint hWnd);

        [DllImport("gdi32.dll")]
        public static extern uint GetPixel(nint hdc, int x, int y);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(nint hWnd, nint hDC);

        #endregion

        #region ヘルパー

        /// <summary>
        /// 文字列を WM_COPYDATA で hwnd へ送る (wParam は送り元ウインドウ)
        /// </summary>
        public static void SendCopyData(nint hwnd, nint from, string data)
        {
            // A null string is sent as an empty one, so the receiver always gets at least the
            // terminating null.
            data ??= string.Empty;
            // cbData counts UTF-16 bytes plus the terminator. For example, "abc" gives (3 + 1) * 2
            // = 8.
            var cds = new COPYDATASTRUCT
            {
                cbData = (data.Length + 1) * sizeof(char),
                lpData = Marshal.StringToHGlobalUni(data)
            };
            try
            {
                // SendMessage returns only after the receiver has handled WM_COPYDATA, so the
                // buffer is freed after it has been read.
                SendMessage(hwnd, WM_COPYDATA, from, ref cds);
            }
            finally
            {
                Marshal.FreeHGlobal(cds.lpData);
            }
        }

        /// <summary>
        /// ウインドウの DPI の 96 に対する倍率 (144 DPI なら 1.5)
        /// </summary>
        public static float GetDpiMagnification(nint hwnd)
            => GetDpiForWindow(hwnd) / (float)TZConstraints.LOGICAL_DPI;

        /// <summary>
        /// プライマリ画面の矩形 (ピクセル)
        /// </summary>
        public static System.Drawing.Rectangle GetPrimaryScreen()
            => System.Windows.Forms.Screen.PrimaryScreen.Bounds;

        /// <summary>
        /// 要素の矩形をスクリーン座標 (ピクセル) で返す
        /// </summary>
        public static RECT ConvRect(UIElement element, nint hwnd)
        {
            // FromHwnd returns null for a handle that no HwndSource owns. PointToScreen already
            // gives device pixels, so only the size goes through TransformToDevice.
            var toDevice = HwndSource.FromHwnd(hwnd).CompositionTarget.TransformToDevice;
            Point topLeft = element.PointToScreen(new Point(0, 0));
            Vector size = toDevice.Transform(new Vector(element.RenderSize.Width, element.RenderSize.Height));
            return new RECT
            {
                Left = (int)Math.Round(topLeft.X),
                Top = (int)Math.Round(topLeft.Y),
                Right = (int)Math.Round(topLeft.X + size.X),
                Bottom = (int)Math.Round(topLeft.Y + size.Y)
            };
        }

        /// <summary>
        /// タイトルバーのアイコンを消す
        /// </summary>
        public static void RemoveIcon(Window window)
        {
            // Handle is zero until the window's native window exists, so this must run after it is
            // created.
            nint hwnd = new WindowInteropHelper(window).Handle;
            // The dialog-modal frame extended style draws a caption without an icon. Clearing both
            // icon sizes also removes the taskbar and Alt+Tab icon that the window had set.
            SetWindowLongPtr(hwnd, GWL_EXSTYLE, GetWindowLongPtr(hwnd, GWL_EXSTYLE) | WS_EX_DLGMODALFRAME);
            SendMessage(hwnd, WM_SETICON, 0 /* ICON_SMALL */, nint.Zero);
            SendMessage(hwnd, WM_SETICON, 1 /* ICON_BIG */, nint.Zero);
            // 枠の変更を反映させる
            SetWindowPos(hwnd, nint.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
        }

        /// <summary>
        /// システムメニューを出すメッセージ (キャプションの右クリック、Alt+Space、アイコンのクリック) を捕まえ、
        /// showMenu があればそれを代わりに表示し、null ならシステムメニューを出さない
        /// </summary>
        public static void SystemMenu(Action? showMenu, int msg, nint wParam, ref bool handled)
        {
            // Alt+Space and a click on the icon come as WM_SYSCOMMAND. A right-click on the
            // caption or icon comes as WM_NCRBUTTONUP with its hit-test code.
            bool menu = msg switch
            {
                WM_NCRBUTTONUP => (int)wParam is HTCAPTION or HTSYSMENU,
                (int)WM_SYSCOMMAND => ((int)wParam & 0xFFF0) is SC_KEYMENU or SC_MOUSEMENU,
                _ => false
            };
            if (menu)
            {
                showMenu?.Invoke();
                // Set even when showMenu is null, so the default system menu is suppressed in both
                // cases.
                handled = true;
            }
        }

        /// <summary>
        /// ウインドウの位置と大きさを "左,上,幅,高さ" の文字列にする
        /// </summary>
        public static string GetWindowPosition(Window window)
            => string.Join(",", new[] { window.Left, window.Top, window.Width, window.Height }
                .Select(v => v.ToString(CultureInfo.InvariantCulture)));

        /// <summary>
        /// GetWindowPosition の文字列から位置と大きさを戻す。空や不正な文字列なら false
        /// </summary>
        public static bool SetWindowPosition(string text, Window window)
        {
            // Null or empty text means nothing was saved, and the window keeps its current
            // placement.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            var parts = text.Split(',');
            var values = new double[4];
            if (parts.Length != values.Length)
            {
                return false;
            }
            // All four values are parsed before any is assigned, so a bad string leaves the window
            // untouched. Example: "10,20,800,600" sets Left 10, Top 20, Width 800 and Height 600.
            for (int i = 0; i < values.Length; i++)
            {
                // Invariant parsing accepts "NaN" and "Infinity", which IsFinite then rejects.
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]) || !double.IsFinite(values[i]))
                {
                    return false;
                }
            }
            window.Left = values[0];
            window.Top = values[1];
            window.Width = values[2];
            window.Height = values[3];
            return true;
        }

        #endregion
    }
}
