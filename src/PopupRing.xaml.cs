/*
 * Shows a small topmost loading-ring window with optional count text and a stop button. Position,
 * color, size and tooltip come from static properties that are read when a window initializes and
 * loads, so changing them affects every window opened afterwards. The ring control itself is built
 * only in Loaded, which is why Counter stores the text as well as setting it on an existing ring.
 * The stop button and the Esc and S keys all go through stopBtn_Click. That method asks StopFunc
 * whether to close and sets StopHold while it runs, so an outside closer can wait; Alt+F4 is
 * swallowed by a window hook.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace ControlLibrary
{
    /// <summary>
    /// 圓環等待計數
    /// </summary>
    public partial class PopupRing : Window
    {
        /// <summary>
        /// Loading圓環左上角位置
        /// </summary>
        public static Point LeftTop { set; get; } = new Point(-1, -1);
        /// <summary>
        /// Loading圓環顏色
        /// </summary>
        public static Color RingCol { set; get; } = Color.FromRgb(0x33, 0x99, 0xFF);
        /// <summary>
        /// 視窗句柄
        /// </summary>
        private nint Handle
        {
            // A new WindowInteropHelper is made on each read. Its Handle is zero until the native
            // window exists, so this property is only used from SourceInitialized onward.
            get
            { return new WindowInteropHelper(this).Handle; }
        }
        /// <summary>
        /// Loading圓環大小
        /// </summary>
        public static int SizeHW { set; get; } = 80;
        /// <summary>
        /// Set in the constructor and read in Loaded to choose which ring class to build.
        /// </summary>
        RingType _Type;
        /// <summary>
        /// Stays null until Loaded runs, which is why Counter checks it before use.
        /// </summary>
        LoadingRing.LoadingRingBase _Ring = null;
        /// <summary>
        /// Holds the last text given to Counter so it can be applied once the ring exists.
        /// </summary>
        string? _Text;
        /// <summary>
        /// 提示文字
        /// </summary>
        public static string? Tip { set; get; }
        /// <summary>
        /// 建構
        /// </summary>
        /// <param name="type"></param>
        /// <param name="count"></param>
        public PopupRing(RingType type = RingType.Solid, bool count = false)
        {
            InitializeComponent();
            this.Loaded += PopupRing_Loaded;
            this.KeyDown += PopupRing_KeyDown;
            _Type = type;
            // SourceInitialized fires once the native handle exists but before the window is first
            // shown, so the position and style changes here take effect before it appears.
            this.SourceInitialized += (s, e) =>
            {
                int x = (int)LeftTop.X, y = (int)LeftTop.Y;
                // The default (-1, -1) means no position was given, so the window is centered on
                // the primary screen instead.
                if (-1 == LeftTop.X && -1 == LeftTop.Y)
                {
                    var scale = DpiHelper.GetDisplayScaleFactor(Handle);
                    var rect = Win32API.GetPrimaryScreen();
                    // ActualWidth is multiplied by the scale before it is compared with the screen
                    // rectangle. For example, Left 0, Width 1920, ActualWidth 100 and scale 1.5
                    // give x = (1920 - 150) / 2 = 885.
                    x = (int)(rect.Left + (rect.Width - ActualWidth * scale) / 2);
                    y = (int)(rect.Top + (rect.Height - ActualHeight * scale) / 2);
                }
                // SWP_NOSIZE keeps the current size, so the zero width and height are ignored.
                // HWND_TOPMOST keeps the ring above ordinary windows.
                Win32API.SetWindowPos(Handle, Win32API.HWND_TOPMOST, x, y, 0, 0, Win32API.SWP_NOSIZE);
                nint hwnd = new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle();
                ulong style = (ulong)Win32API.GetWindowLongPtr(hwnd, Win32API.GWL_STYLE);
                // Clears only bit 0x00080000, which removes the system menu and with it the
                // caption's close box.
                style &= 0xFFF7FFFFUL;    // ~WS_SYSMENU (32 bit)
                Win32API.SetWindowLongPtr(hwnd, Win32API.GWL_STYLE, (IntPtr)style);
                var source = HwndSource.FromHwnd(this.Handle);
                // The hook lets WndProc see each message before WPF handles it.
                source.AddHook(new HwndSourceHook(WndProc));
            };
            // DragMove lets the user move the window by pressing anywhere on it.
            MouseLeftButtonDown += (s, e) => { DragMove(); };
            // When count is set the stop button is hidden, but the Esc and S keys still reach
            // stopBtn_Click.
            if (count)
                this.stopBtn.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 設定圓環
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupRing_Loaded(object sender, RoutedEventArgs e)
        {
            // Any RingType other than Dotted or Arc, including Solid, falls through to the solid
            // ring.
            switch (_Type)
            {
                case RingType.Dotted:
                    _Ring = new LoadingRing.LoadingDottedRing();
                    break;
                case RingType.Arc:
                    _Ring = new LoadingRing.LoadingArc();
                    break;
                default:
                    _Ring = new LoadingRing.LoadingSolidRing();
                    break;
            }

            // RingCol and SizeHW are read here, so changing them after Loaded does not affect this
            // window.
            _Ring.RingFill = new SolidColorBrush(RingCol);
            _Ring.Margin = new Thickness(5);
            _Ring.Width = _Ring.Height = SizeHW;
            // A count given before Loaded is shown now.
            if (_Text != null)
                _Ring.Text = _Text;
            (Content as Grid).Children.Add(_Ring);
            // Tip is applied only when it is non-empty.
            if (!string.IsNullOrEmpty(Tip))
                ToolTip = Tip;
        }
        /// <summary>
        /// 防止Alt+F4關閉
        /// </summary>
        private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            // Only Alt+F4 is swallowed. Every other message returns zero with handled still false,
            // so it continues to normal processing.
            if (msg == 0x0104/* WM_SYSKEYDOWN */
                && wParam.ToInt32() == 0x0073 /* VK_F4 */)
                handled = true;
            return IntPtr.Zero;
        }
        /// <summary>
        /// 傳值改變
        /// </summary>
        /// <param name="msg"></param>
        public void Counter(string msg)
        {
            // The text is stored first so that a call arriving before Loaded is still shown when
            // the ring is built.
            _Text = msg;
            if (this._Ring != null)
                this._Ring.Text = msg;
        }
        /// <summary>
        /// 是否暫時有人占用中 (防說按下中被關閉)
        /// </summary>
        public bool StopHold { private set; get; }
        /// <summary>
        /// 本 Window 的 callback 函數(function pointer)
        /// </summary>
        public Func<bool> StopFunc;
        /// <summary>
        /// 停止btn被監聽是否有回應
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void stopBtn_Click(object sender, RoutedEventArgs e)
        {
            // Without a StopFunc, the button and the Esc and S keys do nothing.
            if (StopFunc == null) return;
            StopHold = true; // 防止被搶關閉
            // The window is hidden, then the 10 ms delay yields the UI thread before StopFunc runs
            // synchronously on it.
            Visibility = Visibility.Hidden;
            await Task.Delay(10);
            // A true result closes the window; a false result shows it again and the wait
            // continues.
            if (StopFunc())
                Close();
            else
                Visibility = Visibility.Visible;
            // StopHold is cleared even after Close, which lets End stop waiting.
            StopHold = false; // 解除
        }
        /// <summary>
        /// Esc 或 S 停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PopupRing_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Esc and S share the stop path, passing the key event args in place of click args.
            switch (e.Key)
            {
                case Key.Escape:
                case Key.S:
                    stopBtn_Click(this, e);
                    break;
            }
        }
    }
}
