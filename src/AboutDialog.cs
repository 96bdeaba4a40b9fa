/*
 * Presents the product's about information either as a task dialog with three command links or as
 * the WPF VersionDlg window, and can run an online version check. Show1 and Show2 turn an image or
 * a stream into a GDI+ Bitmap and pass it to Show. Show3 loads the stream into the shared
 * VersionInfo and hands that object to VersionDlg. Show and VersionDlg both read and change the
 * same VersionInfo given to the constructor.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Interrupt;

namespace ControlLibrary
{
    /// <summary>
    /// ソフトウェア情報ダイアログ
    /// </summary>
    public class AboutDialog
    {
        /// <summary>
        /// Shared with every dialog built here; Show writes AppName and Show3 may write IconImage
        /// into it, so the caller's object sees those changes.
        /// </summary>
        VersionInfo _info;

        public AboutDialog(VersionInfo info)
        {
            _info = info;
        }

        public void Show1(IntPtr hwnd, BitmapImage image = null)
        {
            //WPFのVersionInfoで使う場合
            if (image == null)
                image = _info.IconImage;
            // With neither an argument nor an IconImage the bitmap stays null, and Show then
            // leaves the task dialog without a main icon.
            Bitmap bitmap = image == null ? null : ImageConv.ToBitmap(image, PixelFormat.Format32bppArgb);

            Show(hwnd, bitmap);
        }

        public void Show2(IntPtr hwnd, Stream stream)
        {
            // A null stream gives no icon; the Bitmap is built straight from the stream, and this
            // method does not close it.
            Bitmap bitmap = stream == null ? null : new Bitmap(stream);

            Show(hwnd, bitmap);
        }

        public void Show3(IntPtr hwnd, Stream stream = null)
        {
            if (stream != null)
            {
                // The new image replaces any IconImage already in the shared info; OnLoad decodes
                // the whole stream during EndInit, which is why the stream can be closed right
                // after.
                _info.IconImage = new BitmapImage();
                _info.IconImage.BeginInit();
                _info.IconImage.CacheOption = BitmapCacheOption.OnLoad;
                _info.IconImage.StreamSource = stream;
                _info.IconImage.EndInit();
                stream.Close();
            }

            VersionDlg dlg = new VersionDlg(_info);

            //親ウインドウの指定
            WindowInteropHelper wndHelper = new WindowInteropHelper(dlg);
            // Owner takes a raw window handle, so a parent known only by its HWND can own this WPF
            // window.
            wndHelper.Owner = hwnd;

            dlg.ShowDialog();
        }

        /// <summary>
        /// Being async void, it hands control back to the caller at the first await, and the
        /// version check finishes later.
        /// </summary>
        public async void Show(IntPtr hwnd, Bitmap icon)
        {
            // AppName becomes the caption of every message box shown below.
            _info.AppName = Properties.Resources.VR_Check;
            TaskLinkCommandDialog dlg = new TaskLinkCommandDialog();

            dlg.Title = Properties.Resources.VR_Title;
            dlg.Instruction = _info.Title;   //製品名略記
            dlg.Contents =_info.Copyright;
            // The HICON from GetHicon is handed to the dialog and destroyed once it has closed.
            if (icon != null) dlg.MainIcon = icon.GetHicon();
            // Each link carries the result code that Show returns when it is picked: OK leads to
            // the version check, YES opens a mail message, CANCEL ends.
            dlg.AddLink(new CommandLink(Properties.Resources.VR_Msg1, null, true, TASKDIALOG_RESULT.TDCBF_OK_BUTTON));
            dlg.AddLink(new CommandLink(Properties.Resources.VR_Msg2, null, false, TASKDIALOG_RESULT.TDCBF_YES_BUTTON));
            dlg.AddLink(new CommandLink(Properties.Resources.VR_Msg3, null, false, TASKDIALOG_RESULT.TDCBF_CANCEL_BUTTON));

            var result = dlg.Show(hwnd);
            if (dlg.MainIcon != IntPtr.Zero) Win32API.DestroyIcon(dlg.MainIcon);
            switch (result)
            {
                case TASKDIALOG_RESULT.TDCBF_OK_BUTTON:
                    // Without a check URL there is nothing to query, so the user is told and the
                    // method stops before the lookup.
                    if (string.IsNullOrEmpty(_info.VectorUrl))
                    {
                        MsgBox.Show(null, Properties.Resources.VR_Msg4, _info.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    break;

                case TASKDIALOG_RESULT.TDCBF_YES_BUTTON:
                    try
                    {
                        // The product title is appended as is as the mail subject; the shell opens
                        // the default mail client, and any failure is shown as an error box.
                        Process.Start(new ProcessStartInfo
                        {
                            FileName = "mailto:author@mail.example?subject=" + _info.Title,
                            UseShellExecute = true,
                        });
                    }
                    catch (Exception ex)
                    {
                        System.Windows.MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return;

                // Cancel, closing the dialog or any other result ends without a check.
                case TASKDIALOG_RESULT.TDCBF_CANCEL_BUTTON:
                default:
                    return;
            }
            //バージョンチェック
            SoftVersion ver;

            // A URL that contains the host fragment searched for here, past its first character,
            // is read by SonetBlog; any other URL by VectorRank. Both yield a SoftVersion.
            if (0 < _info.VectorUrl.IndexOf("//softblog.example"))
            {
                SonetBlog down = new SonetBlog(_info.Proxy);
                ver = await down.GetSoftVer(_info.VectorUrl);
            }
            else
            {
                VectorRank down = new VectorRank(_info.Proxy);
                ver = await down.GetSoftVer(_info.VectorUrl);
            }
            // A failed lookup (Result false) ends without any message.
            if (ver.Result)
            {
                // CompareTo is positive only when the remote version is newer, e.g. remote 1.3
                // against local 1.2; equal or older versions get the up-to-date message.
                if (0 < ver.Ver.CompareTo(_info.Version))
                {
                    string msg = string.Format(Properties.Resources.VR_Old, ver.Ver.Major, ver.Ver.Minor);
                    // The download page opens only if the user answers Yes and DL parses as an
                    // absolute http or https URI; anything else is dropped without a message.
                    if (MessageBoxResult.Yes == MsgBox.Show(null, msg, _info.AppName, MessageBoxButton.YesNo, MessageBoxImage.Question)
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
                    // ver.Name fills the up-to-date message.
                    string msg = string.Format(Properties.Resources.VR_New, ver.Name);
                    MsgBox.Show(null, msg, _info.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
