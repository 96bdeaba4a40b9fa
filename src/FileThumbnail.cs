using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FileThumbnail;

/// <summary>
/// 一枚のサムネイルとその再生位置
/// </summary>
public class THUMB
{
    public ImageSource image { get; set; }
    public TimeSpan time { get; set; }
}

/// <summary>
/// Scenes (vThumb1) and thumbnails (vThumb2) of a media file; isThumb tells they are ready.
/// </summary>
public class ThumbnailImage
{
    public bool isThumb { get; set; }
    public List<THUMB> vThumb1 { get; set; } = new();
    public List<THUMB> vThumb2 { get; set; } = new();
}

public static class ImageGenerator
{
    /// <summary>
    /// Grabs the video frame at time with the WPF media player; n is the output width in pixels
    /// (0 keeps the frame's own size, the height follows the aspect). Null when the file can't be opened.
    /// </summary>
    public static async Task<BitmapSource?> Favorite(string path, TimeSpan time, int n)
    {
        var player = new MediaPlayer { ScrubbingEnabled = true };
        try
        {
            var opened = new TaskCompletionSource<bool>();
            player.MediaOpened += (s, e) => opened.TrySetResult(true);
            player.MediaFailed += (s, e) => opened.TrySetResult(false);
            player.Open(new Uri(System.IO.Path.GetFullPath(path)));
            if (!await opened.Task)
                return null;

            int width = player.NaturalVideoWidth, height = player.NaturalVideoHeight;
            if (width <= 0 || height <= 0)
                return null;
            player.Pause();
            player.Position = time;
            // シーク後のフレームが描画されるまで待つ
            await Task.Delay(500);

            if (0 < n)
            {
                height = Math.Max(1, (int)Math.Round((double)height * n / width));
                width = n;
            }
            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
                dc.DrawDrawing(new VideoDrawing { Player = player, Rect = new Rect(0, 0, width, height) });
            var bmp = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(visual);
            return bmp;
        }
        finally
        {
            player.Close();
        }
    }
}
