/*
 * Sets the current thread's UI culture from a culture name and reports whether that UI culture's
 * language is Japanese.
 */
using System.Globalization;
using System.Threading;

namespace ControlLibrary;
/// <summary>
/// カルチャ情報を格納したスタティッククラス
/// </summary>
public class Lang {
  public static CultureInfo SetCultureInfo(string? code) {
    //デフォルトはシステム依存かな
    var culture = string.IsNullOrEmpty(code) ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(code);
    Thread.CurrentThread.CurrentUICulture = culture;
    return culture;
  }

  /// <summary>
  /// 言語チェック
  /// </summary>
  public static bool isJapan => ("ja".Equals(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
}
