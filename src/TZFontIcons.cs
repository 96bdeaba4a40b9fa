using System.Drawing;

namespace ControlLibrary;

/// <summary>
/// Segoe MDL2 Assetsのアイコンを使用するときのアイコンコード
/// </summary>
public static class TZFontIcons
{
    /// <summary>
    /// 上を向いた^矢印
    /// </summary>
    public const string ChevronUpSmall = "\uE96D";

    /// <summary>
    /// 下を向いたˇ矢印
    /// </summary>
    public const string ChevronDownSmall = "\uE96E";

    /// <summary>
    /// 左を向いた<矢印
    /// </summary>
    public const string ChevronLeftSmall = "\uE96F";

    /// <summary>
    /// 右を向いた＞矢印
    /// </summary>
    public const string ChevronRightSmall = "\uE970";

    /// <summary>
    /// 上向き三角矢印
    /// </summary>
    public const string CaretUpSolid8 = "\uEDDB";

    /// <summary>
    /// 下向き三角矢印
    /// </summary>
    public const string CaretDownSolid8 = "\uEDDC";

    /// <summary>
    /// 左向き三角矢印
    /// </summary>
    public const string CaretLeftSolid8 = "\uEDD9";

    /// <summary>
    /// 右向き三角矢印
    /// </summary>
    public const string CaretRightSolid8 = "\uEDDA";

    /// <summary>
    /// リサイズ用Gripper
    /// </summary>
    public const string GripperResize = "\uE788";

    /// <summary>
    /// ・＞
    /// </summary>
    public const string ReturnToCall = "\uF71A";

    /// <summary>
    /// Glyph codes in the same icon font as the entries above.
    /// </summary>
    public const string CheckMark = "\uE73E";
    public const string ChromeClose = "\uE8BB";
    public const string ChromeMinimize = "\uE921";
    public const string ChromeMaximize = "\uE922";
    public const string ChromeRestore = "\uE923";
    public const string Checkbox = "\uE739";
    public const string CheckboxComposite = "\uE73A";
    public const string RadioBtnOff = "\uECCA";
    public const string RadioBtnOn = "\uECCB";

    /// <summary>
    /// The caller owns the returned Font and must dispose it.
    /// </summary>
    public static Font GetFont(float size)
    {
        return new Font("Segoe MDL2 Assets", size);
    }
}
