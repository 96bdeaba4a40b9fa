using System.Drawing;

namespace ControlLibrary;

/// <summary>
/// Dark palette for the Windows Forms controls, matching DarkButton's dark colours.
/// </summary>
public static class TZDarkModeColor
{
    public static Color BackColor { get; } = Color.FromArgb(46, 46, 46);
    public static Color ForeColor { get; } = Color.White;
    public static Color DisableForeColor { get; } = Color.FromArgb(109, 109, 109);
    public static Color ScrollBarBackColor { get; } = Color.FromArgb(23, 23, 23);
    public static Color ArrowForeColor { get; } = Color.FromArgb(153, 153, 153);
    public static Color HoverBackColor { get; } = Color.FromArgb(61, 61, 61);
    // 押下中は矢印をScrollBarBackColorで描くので明るい色
    public static Color ButtonDownBackColor { get; } = Color.FromArgb(166, 166, 166);
}
