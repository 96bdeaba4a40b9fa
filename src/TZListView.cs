/*
 * Gives a list view a dark mode. The Dark setter themes both the list and its column header. Owner
 * drawing keeps the default rendering but fills selected rows dark cyan first, and WndProc answers
 * custom-draw notifications to set a light header text color. In light mode those messages go
 * straight to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ControlLibrary;

public class TZListView : ListView
{
    public TZListView()
    {
        DoubleBuffered = true;
        // OwnerDraw makes the DrawColumnHeader and DrawItem overrides run; both still set
        // DrawDefault, so Windows draws the content.
        OwnerDraw = true;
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
            // LVM_GETHEADER returns the header control's handle, which takes a theme name separate
            // from the list body.
            Win32API.SetWindowTheme(SendMessage(Handle, LVM_GETHEADER, 0, 0), theme ? "darkmode_itemsview" : "explorer", null);
            Win32API.SetWindowTheme(Handle, theme ? "darkmode_explorer" : "explorer", null);
            Invalidate();
        }
    }

    private const uint LVM_GETHEADER = 0x101F;
    private const int WM_NOTIFY = 0x004E;
    private const int NM_CUSTOMDRAW = -12;
    private const int CDDS_PREPAINT = 0x00000001;
    private const int CDDS_ITEMPREPAINT = 0x00010001;
    private const int CDRF_DODEFAULT = 0x00000000;
    private const int CDRF_NOTIFYITEMDRAW = 0x00000020;
    private const int HeaderTextColor = 0xF8F8F8;

    // SendMessageの宣言
    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
    }

    protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
    {
        base.OnDrawColumnHeader(e);
        e.DrawDefault = true;
    }

    protected override void OnDrawItem(DrawListViewItemEventArgs e)
    {
        base.OnDrawItem(e);

        if (theme && e.Item.Selected)
        {
            e.Graphics.FillRectangle(Brushes.DarkCyan, e.Bounds);
        }

        e.DrawDefault = true;
    }

    protected override void WndProc(ref Message m)
    {
        if (WM_NOTIFY == m.Msg)
        {
            if (theme)
            {
                // While dark, each WM_NOTIFY's lParam is read as NMCUSTOMDRAW, and only
                // NM_CUSTOMDRAW codes are acted on.
                Win32API.NMCUSTOMDRAW nmcd = (Win32API.NMCUSTOMDRAW)Marshal.PtrToStructure(m.LParam, typeof(Win32API.NMCUSTOMDRAW));
                if (NM_CUSTOMDRAW == nmcd.hdr.code)
                {
                    if (CDDS_PREPAINT == nmcd.dwDrawStage)
                    {
                        // Asking for per-item notifications at the prepaint stage is what makes
                        // the item-prepaint branch below receive calls.
                        m.Result = new IntPtr(CDRF_NOTIFYITEMDRAW);
                        return;
                    }
                    else if (CDDS_ITEMPREPAINT == nmcd.dwDrawStage)
                    {
                        // Sets the text color on the item's device context, then lets default
                        // drawing continue with it.
                        Win32API.SetTextColor(nmcd.hdc, HeaderTextColor);
                        m.Result = new IntPtr(CDRF_DODEFAULT);
                        return;
                    }
                }
            }
        }

        base.WndProc(ref m);
    }
}
