/*
 * Readability helpers for colors: picks black or white text from a background's relative luminance
 * and compares two colors by System.Drawing brightness and hue. When text and background are
 * judged too close, the text is replaced with the background's inverse. String parsing goes
 * through the WPF ColorConverter.
 */
using System.Windows.Media;
using Rectangle = System.Drawing.Rectangle;

namespace ControlLibrary;

public static class ColorCheck {

  static double RelativeLuminance(byte r, byte g, byte b) {
    //相対輝度計算
    Func<byte, double> RGB = (rgb) => {
      var i = rgb / 255.0;
      // Linearizes one sRGB channel: 0.03928 is the cut between the linear segment and the 2.4
      // power curve.
      return i <= 0.03928 ? i / 12.92 : Math.Pow((i + 0.055) / 1.055, 2.4);
    };
    // The weights sum to 1, so white gives 1.0 and black gives 0.0.
    return 0.2126 * RGB(r) + 0.7152 * RGB(g) + 0.0722 * RGB(b);
  }

  public static Color chooseTextColor(Color color) => chooseTextColor(color.R, color.G, color.B);
  public static Color chooseTextColor(byte R, byte G, byte B) {
    //https://ja.wikipedia.org/wiki/RGB%E8%89%B2%E7%A9%BA%E9%96%93
    //差異がなくなるポイント
    //黒とせめぎ合うとき 20 / 255 = 0.078431372290 = 0.0031308 
    //かつ,-0.5 / 15 - 16 / 25 = 0.17912878474779 (通称IPBデザインテーマカラー)
    //白とせめぎ合うとき 235 / 255 = 0.92156864758634 = 0.65675113797137
    //かつ,0.5 / 15 - 8 / 25 = 0.033333333 (不採用)
    var relativeLuminance = RelativeLuminance(R, G, B);
    // Backgrounds at or above the threshold get black text. Example: gray 128,128,128 gives
    // i≈0.502, linear ≈0.216, and luminance ≈0.216 ≥ 0.179, so black is chosen.
    return 0.17912878474779 <= relativeLuminance ? Colors.Black : Colors.White;
  }

  public static bool Convert(string color, out Color code) {
    code = Colors.White;
    try {
      code = (Color)ColorConverter.ConvertFromString(color);
    }
    catch (Exception) {
      return false;//ここまでだよ
    }
    return true;
  }

  //見つからない波長なので、近似色は各自の実装に
  public static float GetHue(Color c)
      => System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetHue();

  public static float GetBrightness(Color c)
      => System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetBrightness();

  public static float GetSaturation(Color c)
      => System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetSaturation();

  public static bool NearColor(Color col1, Color col2) {
    var b1 = GetBrightness(col1);
    var b2 = GetBrightness(col2);
    // Two very dark or two very light colors count as near whatever their hue, since hue carries
    // little there.
    if (0.12f > b1 && 0.12f > b2) {
      return true;
    }
    if (0.90f <= b1 && 0.90f <= b2) {
      return true;
    }
    var tb = Math.Abs(b1 - b2);
    var hue = Math.Abs(GetHue(col1) - GetHue(col2));
    // Hue lies on a 0–360 circle, so the difference is folded the short way round: 350 against 10
    // gives 20.
    if (180f < hue) {
      hue = 360 - hue;
    }
    //閾値 2023年4月22日　辺りの数値
    return .15f > tb && 28.8f > hue;//(1.0f / 360) * 60 * 48
  }

  public static Color Inverted(Color col) {
    // A fully transparent white maps to opaque white rather than to black.
    if (Color.Equals(col, Color.FromArgb(0, 255, 255, 255))) {
      return Colors.White;
    }
    // Alpha is dropped, so the inverted result is always opaque.
    return Color.FromRgb((byte)(col.R ^ 0xff), (byte)(col.G ^ 0xff), (byte)(col.B ^ 0xff));
  }

  public static Color Correction(Color text, Color back) {
    if (Colors.Transparent == back) {//後景が透明だったら処理しない
      return text;
    }
    // Near colors are replaced by the background's inverse, and the text's own alpha is kept.
    return NearColor(text, back) ? Color.FromArgb(text.A, (byte)(back.R ^ 0xff), (byte)(back.G ^ 0xff), (byte)(back.B ^ 0xff)) : text;
  }
}
