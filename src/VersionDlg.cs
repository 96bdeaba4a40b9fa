using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Documents;
using Forms = System.Windows.Forms;

namespace ControlLibrary
{
    /// <summary>
    /// VersionDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class VersionDlg : Window
    {
        /// <summary>
        /// Applies dark or light colours in Loaded and reacts to theme messages in WndProc.
        /// </summary>
        ColorTheme _Theme = new ColorTheme();
        VersionInfo _info;

        public VersionDlg(VersionInfo info)
        {
            InitializeComponent();

            Loaded += VersionDlg_Loaded;
            Title = Properties.Resources.VR_Title;
            _info = info;
            // The info object is shared with the caller, so this caption change is visible outside
            // the dialog.
            _info.AppName = Properties.Resources.VR_Check;
            // Pressing the left button anywhere on the window drags it.
            MouseLeftButtonDown += (s, e) => DragMove();
            // Waits for SourceInitialized because the window handle exists only from then on.
            SourceInitialized += (s, e) => Win32API.RemoveIcon(this);
        }

        private void VersionDlg_Loaded(object sender, RoutedEventArgs e)
        {
            _Theme.Setup(this, _info.DarkMode, _info.AutoMode, true);

            // The hook needs the HWND, which exists by Loaded; it stays in place for the window's
            // lifetime.
            HwndSource source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            // When the image control and the icon differ in size the icon is stretched to fit,
            // e.g. a 32x32 icon in a 48x48 control uses Fill, while a matching size is drawn
            // unscaled.
            if (image1.Width != _info.IconImage.PixelWidth || image1.Height != _info.IconImage.PixelHeight)
                image1.Stretch = System.Windows.Media.Stretch.Fill;
            else
                image1.Stretch = System.Windows.Media.Stretch.None;

            label1.Content = _info.Title;
            label2.Content = _info.Copyright;
            image1.Source = _info.IconImage;

            //位置決め
            if (0 < _info.Field.Width && 0 < _info.Field.Height)
            {
                // Centres the window in Field only when Field has a positive size, e.g. Left 100,
                // Width 800 and a 400-wide window give Left = 100 + (800 - 400) / 2 = 300;
                // otherwise the location is left unchanged.
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = _info.Field.Left + (_info.Field.Width - Width) / 2;
                Top = _info.Field.Top + (_info.Field.Height - Height) / 2;
            }
        }

        /// <summary>
        /// Always returns zero; handled is set by SystemMenu or, with AutoMode, when CheckTheme
        /// reports a theme message.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            Win32API.SystemMenu(null, msg, wParam, ref handled);

            if (_info.AutoMode)
            {
                //テーマ変更を認識
                if (_Theme.CheckTheme(this, msg, lParam, true))
                    handled = true;
            }
            return IntPtr.Zero;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clicks from anything other than a Hyperlink are ignored and leave the window
                // open.
                if (e.Source is not Hyperlink link)
                    return;

                // The link's NavigateUri is used as the mail address and the product title as the
                // subject; a failure is reported, and the window closes either way.
                Process.Start(new ProcessStartInfo
                {
                    FileName = $"mailto:{link.NavigateUri}?subject={_info.Title}",
                    UseShellExecute = true,
                });
            }
            catch (Exception ex)
            {
                MsgBox.Show(this, ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            Close();
        }

        //バージョンチェック
        private async void button1_Click(object sender, RoutedEventArgs e)
        {
            SoftVersion ver;

            if (string.IsNullOrEmpty(_info.VectorUrl))
            {
                // Without a check URL the result is built locally as version 0.0 with Result true,
                // so the comparison below is not positive for any version from 0.0 upward, and the
                // up-to-date message shows the product title.
                ver = new SoftVersion() { Name = _info.Title, Ver = new Version(0, 0), Result = true };
            }
            else if (0 < _info.VectorUrl.IndexOf("//softblog.example"))
            {
                SonetBlog down = new SonetBlog(_info.Proxy);
                ver = await down.GetSoftVer(_info.VectorUrl);
            }
            else
            {
                VectorRank down = new VectorRank(_info.Proxy);
                ver = await down.GetSoftVer(_info.VectorUrl);
            }
            // A failed lookup shows nothing, and the window still closes afterwards.
            if (ver.Result)
            {
                if (0 < ver.Ver.CompareTo(_info.Version))
                {
                    string msg = string.Format(Properties.Resources.VR_Old, ver.Ver.Major, ver.Ver.Minor);
                    // The download page opens only after Yes and only for a DL that is an absolute
                    // http or https URI.
                    if (MessageBoxResult.Yes == MsgBox.Show(this, msg, _info.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question)
                        && Uri.TryCreate(ver.DL, UriKind.Absolute, out Uri dl)
                        && (dl.Scheme == Uri.UriSchemeHttp || dl.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = dl.AbsoluteUri,
                            UseShellExecute = true,
                        });
                    }
                }
                else
                {
                    string msg = string.Format(Properties.Resources.VR_New, ver.Name);
                    MsgBox.Show(this, msg, _info.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            Close();
        }

        //闭じる
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
