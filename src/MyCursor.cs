/*
 * Builds Win32 cursor handles from images through Win32API interop and can install a handle as the
 * system cursor for id 32512, the id NormalCursor loads. DropperCursor scales an embedded dropper
 * image to a 24×24 cursor with its hotspot at the bottom-left pixel.
 */
using System.IO;
using System.Windows;
using System.Windows.Interop;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Input.Cursors;
using Image = System.Drawing.Image;

namespace ControlLibrary;
public class MyCursor {
  public static nint Conv(Stream stm, int w, int h, int xhot, int yhot) {
    using var img = Image.FromStream(stm);
    //w*hのbmpを作成する
    using var bmp = new System.Drawing.Bitmap(w, h, global::System.Drawing.Imaging.PixelFormat.Format32bppArgb);
    using var graphics = System.Drawing.Graphics.FromImage(bmp);
    //元画像をw*hにする
    graphics.DrawImage(img, 0, 0, w, h);
    //w*hにリサイズされたImageをIconに変換する
    var inf = new Win32API.IconInfo();
    var hIcon = bmp.GetHicon();
    Win32API.GetIconInfo(hIcon, ref inf);
    inf.xHotspot = xhot;
    inf.yHotspot = yhot;
    // Clearing fIcon makes CreateIconIndirect produce a cursor, so the hotspot fields take effect.
    inf.fIcon = false;
    var cur = new Cursor(Win32API.CreateIconIndirect(ref inf));//ここらでアクセス権が必要
    // CreateIconIndirect copies the bitmaps, so the icon and the bitmaps GetIconInfo made are freed.
    Win32API.DestroyIcon(hIcon);
    Win32API.DeleteObject(inf.hbmMask);
    Win32API.DeleteObject(inf.hbmColor);
    return cur.Handle;
  }

  public static nint NormalCursor() {
    //標準カーソルを取得
    return Win32API.CopyIcon(Win32API.LoadCursor(IntPtr.Zero, 32512));
  }

  public static nint DropperCursor() {
    //スポイト
    var cur = MyCursor.Conv(
        Application.GetResourceStream(new Uri(@"pack://application:,,,/ControlLibrary;component/images/Dropper1.png")).Stream,
        24, 24, 0, 23);
    // The handle from Conv is copied and then destroyed, so the caller receives only the copy.
    var copy = Win32API.CopyIcon(cur);
    Win32API.DestroyIcon(cur);
    return copy;
  }

  /// <summary>
  /// Passing the copied handle from NormalCursor puts the standard cursor back.
  /// </summary>
  public static void SetNormalCursor(nint cur) {
    //カーソルをもとに戻す
    Win32API.SetSystemCursor(cur, 32512);
  }
}
