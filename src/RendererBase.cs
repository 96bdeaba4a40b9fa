/*
 * Paints ToolStrip and StatusStrip parts on top of the professional renderer: a DPI-scaled sizing
 * grip, backgrounds for the title bar minimize, maximize and close buttons, a font-glyph check
 * mark, and text in one renderer-wide ForeColor. Colors come from the ProfessionalColorTable
 * passed in. Items an override does not handle fall back to the base renderer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary;

public class RendererBase : ToolStripProfessionalRenderer
{
    /// <summary>
    /// The parameterless form passes a null color table and, like the one-argument form, ends up
    /// with SystemColors.ControlText as ForeColor.
    /// </summary>
    public RendererBase() : this((ProfessionalColorTable?)null) { }
    public RendererBase(ProfessionalColorTable colorTable) : this(SystemColors.ControlText, colorTable) { }
    public RendererBase(Color foreColor, ProfessionalColorTable colorTable) : base(colorTable)
    {
        ForeColor = foreColor;
    }

    protected override void Initialize(ToolStrip toolStrip)
    {
        base.Initialize(toolStrip);

        // Copies ForeColor onto the strip once, when the renderer is attached to it.
        toolStrip.ForeColor = this.ForeColor;
    }

    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
        base.OnRenderToolStripBorder(e);
    }

    protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
    {
        var graphics = e.Graphics;
        var ss = e.ToolStrip as StatusStrip;
        if (ss is null) return;  // nullのとき

        // Each stored square is an offset from the strip's bottom-right corner: it is scaled to
        // the strip's DPI, then subtracted from the width and height. At 96 DPI on a 300 by 22
        // strip, (11,5,2,2) lands at (289,17), and the six squares form a three-two-one staircase
        // toward that corner.
        Rectangle[] gripRectangles = new Rectangle[sizeGripRectangles.Length];
        for (int idx = 0; idx < sizeGripRectangles.Length; idx++)
        {
            // 矩形情報を取得
            Rectangle rc = sizeGripRectangles[idx];
            // 矩形情報をDPIに合せて調整して再代入
            rc.X = e.ToolStrip.LogicalToDeviceUnits(rc.X);
            rc.Y = e.ToolStrip.LogicalToDeviceUnits(rc.Y);
            rc.Width = e.ToolStrip.LogicalToDeviceUnits(rc.Width);
            rc.Height = e.ToolStrip.LogicalToDeviceUnits(rc.Height);

            rc.X = e.ToolStrip.Width - rc.X;
            rc.Y = e.ToolStrip.Height - rc.Y;
            gripRectangles[idx] = rc;
        }

        // The grip always uses SystemColors.ControlDark, whatever the color table holds.
        using (SolidBrush brush = new SolidBrush(SystemColors.ControlDark))
        {
            graphics.FillRectangles(brush, gripRectangles);
        }
    }

    protected override void OnRenderButtonBackground
        (ToolStripItemRenderEventArgs e)
    {
        // Only the three title bar button types get custom backgrounds here, and an unselected one
        // has nothing drawn behind it.
        if (e.Item is TZTitleBarMinButton
            || e.Item is TZTitleBarMaxButton
            || e.Item is TZTitleBarCloseButton)
        {
            // ボタンの描画
            Rectangle rect = new Rectangle(0, 0,
                e.Item.Width - 1, e.Item.Height);

            ToolStripButton btn = e.Item as ToolStripButton;
            Rectangle bounds = new Rectangle(Point.Empty, btn.Size);
            // A hovered close button is filled solid red. Other hovered title buttons get the
            // selected gradient one pixel narrower than the item, plus a border inset to stay
            // inside it.
            if (e.Item is TZTitleBarCloseButton && e.Item.Selected)
            {
                // 閉じるボタンの場合は赤く変更する
                e.Graphics.FillRectangle(Brushes.Red, rect);
            }
            else if (e.Item.Selected)
            {
                using (LinearGradientBrush linearGradientBrush = new LinearGradientBrush
                    (rect,
                      base.ColorTable.ButtonSelectedGradientBegin,
                      base.ColorTable.ButtonSelectedGradientEnd,
                      LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(linearGradientBrush, rect);
                }

                using (Pen pen = new Pen(base.ColorTable.ButtonSelectedBorder))
                {
                    e.Graphics.DrawRectangle(pen, bounds.X, bounds.Y,
                        bounds.Width - 1, bounds.Height - 1);
                }
            }
        }
        else
        {
            base.OnRenderButtonBackground(e);
        }
    }

    protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
    {
        // DPIを取得
        // DPIが96以外の場合は、DPIに合わせて描画する
        int dpi = Win32API.GetDpiForWindow(e.ToolStrip.Handle);
        // At exactly 96 DPI the check box spans the item's height less one pixel at the top and
        // bottom; otherwise it is centered on the image. For example, an image 24 high in an item
        // 33 high gives a top of (33-24)/2-1 = 3 and a height of 26.
        bool scaled = dpi != TZConstraints.LOGICAL_DPI;

        Rectangle rectangle = !scaled ?
            new Rectangle(e.ImageRectangle.Left - 2, 1,
                e.ImageRectangle.Width + 4, e.Item.Height - 2)
            : new Rectangle(e.ImageRectangle.Left - 2,
                (e.Item.Height - e.ImageRectangle.Height) / 2 - 1,
                e.ImageRectangle.Width + 4, e.ImageRectangle.Height + 2);
        Graphics graphics = e.Graphics;
        if (!base.ColorTable.UseSystemColors)
        {
            Color back = e.Item.Selected ?
                base.ColorTable.CheckSelectedBackground :
                base.ColorTable.CheckBackground;
            back = e.Item.Pressed ?
                base.ColorTable.CheckPressedBackground : back;
            using (SolidBrush solidBrush = new SolidBrush(back))
            {
                graphics.FillRectangle(solidBrush, rectangle);
            }

            using (Pen pen = new Pen(base.ColorTable.ButtonSelectedBorder))
            {
                graphics.DrawRectangle(pen, rectangle.X, rectangle.Y,
                    rectangle.Width - 1, rectangle.Height - 1);
            }
        }
        else
        {
            // Because UseSystemColors is true in this branch, both helpers take their solid-brush
            // path.
            if (e.Item.Pressed)
            {
                RenderPressedButtonFill(graphics, rectangle);
            }
            else
            {
                RenderSelectedButtonFill(graphics, rectangle);
            }

            graphics.DrawRectangle(SystemPens.Highlight, rectangle.X,
                rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
        }

        Image image = e.Image;
        // The image itself is not drawn here; when the item has one, a check-mark glyph from the
        // icon font is drawn in its rectangle instead.
        if (rectangle != Rectangle.Empty && image != null)
        {
            Color fore = e.Item.Enabled ?
                e.ToolStrip.ForeColor : Color.FromArgb(109, 109, 109);
            // Converts the image width in pixels to points: 16 px at 96 DPI and 24 px at 144 DPI
            // both give 12.
            int fontWidth =
              (int)Math.Round((e.ImageRectangle.Width * 72.0) / dpi);

            using (Font fnt = new Font("Segoe MDL2 Assets", fontWidth,
              FontStyle.Regular))
            {
                TextRenderer.DrawText(e.Graphics,
                  TZFontIcons.CheckMark,
                  fnt, rectangle, fore,
                  TextFormatFlags.VerticalCenter |
                  TextFormatFlags.HorizontalCenter);
            }
        }
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        // Every item's text color is replaced with the renderer's ForeColor before either branch
        // runs.
        e.TextColor = this.ForeColor;

        // タイトルバーのタイトルは拡張する
        if (e.Item is TZTitleBarText)
        {
            // Title text is drawn from the item's left edge across its full size, with an ellipsis
            // when it is too long. The usual text rectangle and the base drawing are bypassed.
            TextRenderer.DrawText(e.Graphics, e.Item.Text, e.ToolStrip.Font,
                new Rectangle(0, 0, e.Item.Size.Width, e.Item.Size.Height),
                e.TextColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }
        else
        {
            base.OnRenderItemText(e);
        }
    }

    private void RenderPressedButtonFill(Graphics g, Rectangle bounds)
    {
        // An empty width or height returns early, because LinearGradientBrush rejects a zero-sized
        // rectangle.
        if ((bounds.Width == 0) || (bounds.Height == 0))
        {
            return;
        }

        // Without system colors the fill is the table's pressed gradient; otherwise it is the
        // solid pressed highlight.
        if (!base.ColorTable.UseSystemColors)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush
                    (bounds, base.ColorTable.ButtonPressedGradientBegin,
                        base.ColorTable.ButtonPressedGradientEnd,
                            LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, bounds);
                return;
            }
        }

        using (SolidBrush brush2 = new SolidBrush(base.ColorTable.ButtonPressedHighlight))
        {
            g.FillRectangle(brush2, bounds);
        }
    }

    private void RenderSelectedButtonFill(Graphics g, Rectangle bounds)
    {
        if ((bounds.Width == 0) || (bounds.Height == 0))
        {
            return;
        }

        if (!base.ColorTable.UseSystemColors)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush
                        (bounds, base.ColorTable.ButtonSelectedGradientBegin,
                            base.ColorTable.ButtonSelectedGradientEnd,
                                LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, bounds);
                return;
            }
        }

        using (SolidBrush brush2 = new SolidBrush(base.ColorTable.ButtonSelectedHighlight))
        {
            g.FillRectangle(brush2, bounds);
        }
    }

    /// <summary>
    /// Six 2-by-2 squares, given as distances from the bottom-right corner in 96-DPI units;
    /// OnRenderStatusStripSizingGrip scales and flips them.
    /// </summary>
    private static readonly Rectangle[] sizeGripRectangles = new Rectangle[]
    {
        new Rectangle(11,5,2,2),
        new Rectangle(8,8,2,2),
        new Rectangle(8,5,2,2),
        new Rectangle(5,11,2,2),
        new Rectangle(5,8,2,2),
        new Rectangle(5,5,2,2),
    };

    protected Color CloseButtonHoverColor { get; set; }

    /// <summary>
    /// Text color for every item and for the strip; it is set by the constructors and copied onto
    /// the strip in Initialize.
    /// </summary>
    public Color ForeColor { get; set; }
}
