/*
 * Switches a tree view between dark and light visual styles through Win32API.SetWindowTheme and
 * repaints; painting stays with the base class.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary;

public class TZTreeView : TreeView
{
    public TZTreeView()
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
            // Reading Handle creates the window handle if it does not exist yet.
            Win32API.SetWindowTheme(Handle, theme ? "darkmode_explorer" : "explorer", null);
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
    }
}
