/*
 * Draws a radio button in dark mode: the base class paints first, then the dark background, an
 * icon-font radio glyph and the text are drawn over it. In light mode the base painting stands
 * alone.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary;

public class TZRadioButton : RadioButton
{
    public TZRadioButton()
    {
        DoubleBuffered = true;
    }

    bool theme = false;
    /// <summary>
    /// <para>ダーク テーマの有無を示す値を取得・設定します。</para>
    /// </summary>
    [Category("テーマ")]
    [Description("テーマを取得または設定します。")]
    public bool Dark
    {
        get => theme;
        set
        {
            theme = value;
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);

        if (!Dark) return;

        var g = pevent.Graphics;
        var rect = ClientRectangle;

        using (var brush = new SolidBrush(TZDarkModeColor.BackColor))
        {
            // Fills the whole client area, hiding everything the base painting drew.
            g.FillRectangle(brush, rect);
        }

        using (var font = TZFontIcons.GetFont(8 * Win32API.GetDpiMagnification(Handle)))
        {
            var color = Enabled ? TZDarkModeColor.ForeColor : TZDarkModeColor.DisableForeColor;
            var buttonIcon = Checked ? TZFontIcons.RadioBtnOn : TZFontIcons.RadioBtnOff;

            // RadioBtnの描画
            TextRenderer.DrawText(g, buttonIcon, font, rect, color, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            // Shifts the text rectangle right by the measured glyph width so the label starts just
            // after the circle; glyph and text share the disabled color when the control is
            // disabled.
            rect.Offset(TextRenderer.MeasureText(buttonIcon, font).Width, 0);
            TextRenderer.DrawText(g, Text, Font, rect, color, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }
    }
}
