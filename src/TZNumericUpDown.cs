/*
 * Paints a numeric up-down's arrow buttons in dark colors. The constructor takes the button child
 * control and turns on its double buffering. Dark attaches or removes a Paint handler on that
 * child, and the handler redraws both halves with hover and pressed colors based on where the
 * cursor is at paint time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace ControlLibrary;

public class TZNumericUpDown : NumericUpDown
{
    public TZNumericUpDown()
    {
        // This covers only the outer control; the button child gets double buffering through a
        // reflected SetStyle call, which does nothing if that method is not found.
        DoubleBuffered = true;

        // コントロールボックスの選択
        upDownButton = Controls[0];

        // Invalidate/Updateでの再描画で画面がチラチラするのでダブルバッファリングを有効にしておく
        upDownButton.GetType().GetMethod("SetStyle", BindingFlags.Instance | BindingFlags.NonPublic)
            ?.Invoke(upDownButton, new object[] { ControlStyles.OptimizedDoubleBuffer, true });
    }

    /// <summary>
    /// The first child control, Controls[0], assigned once in the constructor; it carries the dark
    /// Paint handler.
    /// </summary>
    private Control upDownButton;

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

            if (Dark)
            {
                // The handler is taken off first, so setting Dark to true twice keeps one copy.
                upDownButton.Paint -= new PaintEventHandler(UpDownButton_Paint);
                upDownButton.Paint += new PaintEventHandler(UpDownButton_Paint);
            }
            else
            {
                // Removing a handler that was never added has no effect, so switching to light
                // works from either state.
                upDownButton.Paint -= new PaintEventHandler(UpDownButton_Paint);
            }

            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
    }

    void UpDownButton_Paint(object sender, PaintEventArgs e)
    {
        // The cursor position is read during painting, so the hover and pressed looks show the
        // state at the moment of the repaint.
        var rect = upDownButton.ClientRectangle;
        var clientPoint = upDownButton.PointToClient(Cursor.Position);
        var g = e.Graphics;

        var upButtonRect = rect;
        // Integer division splits the area: at height 20 the up half is rows 0 to 9 and the down
        // half rows 10 to 19. At height 21 both halves are 10 high, and the last row keeps only
        // the background fill.
        upButtonRect.Height /= 2;

        var downButtonRect = rect;
        downButtonRect.Y = downButtonRect.Top + downButtonRect.Height / 2;
        downButtonRect.Height /= 2;

        var backColor = TZDarkModeColor.ScrollBarBackColor;
        var arrowColor = TZDarkModeColor.ArrowForeColor;

        var upButtonBackColor = TZDarkModeColor.ScrollBarBackColor;

        var downButtonBackColor = TZDarkModeColor.ScrollBarBackColor;
        var downButtonArrowColor = TZDarkModeColor.ArrowForeColor;

        // Only one half counts as hovered; holding the left button over it switches to the pressed
        // background and draws its arrow in the background color.
        if (upButtonRect.Contains(clientPoint))
        {
            upButtonBackColor = TZDarkModeColor.HoverBackColor;
            if (Control.MouseButtons.HasFlag(MouseButtons.Left))
            {
                arrowColor = TZDarkModeColor.ScrollBarBackColor;
                upButtonBackColor = TZDarkModeColor.ButtonDownBackColor;
            }
        }
        else if (downButtonRect.Contains(clientPoint))
        {
            downButtonBackColor = TZDarkModeColor.HoverBackColor;
            if (Control.MouseButtons.HasFlag(MouseButtons.Left))
            {
                downButtonArrowColor = TZDarkModeColor.ScrollBarBackColor;
                downButtonBackColor = TZDarkModeColor.ButtonDownBackColor;
            }
        }

        using (var backBrush = new SolidBrush(backColor))
        using (var upBackBrush = new SolidBrush(upButtonBackColor))
        using (var downBackBrush = new SolidBrush(downButtonBackColor))
        {
            g.FillRectangle(backBrush, rect);

            g.FillRectangle(upBackBrush, upButtonRect);
            g.FillRectangle(downBackBrush, downButtonRect);

            // Glyph size is 6 points times the factor from Win32API.GetDpiMagnification; a factor
            // of 1.5 gives 9.
            using (var font = TZFontIcons.GetFont(6 * Win32API.GetDpiMagnification(upDownButton.Handle)))
            {
                TextRenderer.DrawText(g, TZFontIcons.ChevronUpSmall, font, upButtonRect, arrowColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, TZFontIcons.ChevronDownSmall, font, downButtonRect, downButtonArrowColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            }
        }
    }
}
