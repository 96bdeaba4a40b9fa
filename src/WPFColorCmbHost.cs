/*
 * A Windows Forms host that wraps a single FormsColorCmb and passes its color value, tooltip and
 * theme through as Forms-style properties. The inner combo box is exposed as O.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms.Integration;

namespace ControlLibrary;

public class WPFColorCmbHost : ElementHost
{
    private FormsColorCmb _wpfColor = new FormsColorCmb();

    public FormsColorCmb O => _wpfColor;

    public Color Value
    {
        get
        {
            return _wpfColor.Value;
        }
        set
        {
            _wpfColor.Value = value;
        }
    }

    public string Tips
    {
        get
        {
            // In design mode an empty string is returned rather than the tooltip.
            if (!DesignMode)
            {
                return (string)_wpfColor.ToolTip;
            }
            return "";
        }
        set
        {
            _wpfColor.ToolTip = value;
        }
    }

    public bool Dark
    {
        get
        {
            return _wpfColor.Dark;
        }
        set
        {
            _wpfColor.Dark = value;
        }
    }

    public WPFColorCmbHost()
    {
        // Assigning Child places the combo box, created by the field initializer, inside the host.
        base.Child = _wpfColor;
    }
}
