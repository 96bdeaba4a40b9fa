/*
 * Themes a combo box dark or light. The box and its drop-down list are separate windows, so each
 * gets its own theme name.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ControlLibrary;

public class TZComboBox : ComboBox
{
    public TZComboBox()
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
            Win32API.SetWindowTheme(Handle, theme ? "darkmode_cfd" : "cfd", null);

            Win32API.COMBOBOXINFO cbi = new Win32API.COMBOBOXINFO();
            // cbSize must hold the structure size before GetComboBoxInfo fills in the list window
            // handle that is used below.
            cbi.cbSize = Marshal.SizeOf(cbi);
            Win32API.GetComboBoxInfo(Handle, ref cbi);

            Win32API.SetWindowTheme(cbi.hwndList, theme ? "darkmode_explorer" : "explorer", null);

            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs pevent)
    {
        base.OnPaint(pevent);
    }
}
