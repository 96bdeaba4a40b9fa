/*
 * Wraps a WPF color with a display name that defaults to a six-digit hex code. It also parses
 * strings into colors, returning a fallback value when parsing fails.
 */
using System.ComponentModel;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace ControlLibrary;
/// <summary>
/// 汎用カラーデータ保持用
/// </summary>
public class ColorData {
  /// <summary>
  /// A new brush is created on each get.
  /// </summary>
  [Browsable(false)] public Brush Back => new SolidColorBrush(Code);//カラーデータ格納

  public Color Code {
    get;
    private set;
  }//カラーデータ格納

  //名前(空は禁止。HexadecimalIDにする)
  public string Name {
    get;
    private set;
  } = "";//色名

  public ColorData(Color cr, string name = "") {
    Code = cr;
    // A null or empty name becomes, for example, #ff8000 for R=255, G=128, B=0. Alpha is left out
    // of the name, while ToString includes it as #AARRGGBB.
    Name = string.IsNullOrEmpty(name) ? ColorString(cr) : name;
  }

  //HTMLカラーコードに修正
  public static string ColorString(Color code)
    => "#" + code.R.ToString("x2") + code.G.ToString("x2") + code.B.ToString("x2");

  public override string ToString() => $"#{Code.A:x2}{Code.R:x2}{Code.G:x2}{Code.B:x2}";

  /// <summary>
  /// 文字列からColor型に変換する
  /// </summary>
  /// <param name="name">Colorに変換する文字列</param>
  /// <param name="def">Colorに変換できなかったときのデフォルト値</param>
  /// <returns>変換されたColor型</returns>
  public static Color ConvertColor(string name, Color def) {
    // Null, empty and unparsable strings all return def.
    if (string.IsNullOrEmpty(name)) {
      return def;
    }
    try {
      return (Color)ColorConverter.ConvertFromString(name);
    }
    catch (Exception) {
      return def; // ここまでだよ
    }
  }
}//class
