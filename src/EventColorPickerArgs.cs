using System.Windows;
using System.Windows.Media;

namespace ControlLibrary;
/// <summary>
/// カラーピッカーのイベント
/// </summary>
public class EventColorPickerArgs(UIElement elm, Color col) {
  #region 公開プロパティ

  /// <summary>
  /// UIの保持用
  /// </summary>
  public UIElement element {
    get;
    // The setters are private and unused here, so both values stay fixed from construction.
    private set;
  } = elm;

  /// <summary>
  /// カラーの保持
  /// </summary>
  public Color color {
    get;
    private set;
  } = col;

  #endregion 公開プロパティ

}//class
