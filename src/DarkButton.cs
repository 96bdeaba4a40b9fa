/*
 * Gives a WinForms button a switchable dark or light palette: setting Dark rewrites the fore,
 * back, border and mouse-state colors in one step and repaints, while the painting itself is left
 * to the base button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary;

public class DarkButton : Button
{
    public DarkButton()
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
            ForeColor = theme ? Color.White : Color.Black;
            // The FlatAppearance colors below show only when FlatStyle is Flat; the fore and back
            // colors apply in every style.
            BackColor = theme ? Color.FromArgb(46, 46, 46) : Color.WhiteSmoke;
            FlatAppearance.BorderColor = theme ? Color.FromArgb(66, 66, 66) : Color.FromArgb(173, 178, 181);
            FlatAppearance.MouseDownBackColor = theme ? Color.FromArgb(40, 40, 40) : Color.FromArgb(176, 208, 224);
            FlatAppearance.MouseOverBackColor = theme ? Color.FromArgb(61, 61, 61) : Color.FromArgb(190, 230, 253);

            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
    }
}
