/*
 * A Windows Forms host that wraps a single FormsSpinner and forwards its decimal bounds, integer
 * value, tooltip and theme as Forms-style properties. The inner spinner stays reachable through O.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace ControlLibrary;

public class WPFSpinnerHost : ElementHost
{
    private FormsSpinner _wpfSpinner = new FormsSpinner();

    public FormsSpinner O => _wpfSpinner;

    public decimal MaxValue
    {
        get
        {
            return _wpfSpinner.MyMaxValue;
        }
        set
        {
            _wpfSpinner.MyMaxValue = value;
        }
    }

    public decimal MinValue
    {
        get
        {
            return _wpfSpinner.MyMinValue;
        }
        set
        {
            _wpfSpinner.MyMinValue = value;
        }
    }

    public int Value
    {
        get
        {
            // Reads go through FormsSpinner.Value, so a fractional spinner value comes back
            // truncated toward zero.
            return _wpfSpinner.Value;
        }
        set
        {
            _wpfSpinner.Value = value;
        }
    }

    public string Tips
    {
        get
        {
            // In design mode an empty string is returned instead of the tooltip.
            if (!DesignMode)
            {
                return (string)_wpfSpinner.ToolTip;
            }
            return "";
        }
        set
        {
            _wpfSpinner.ToolTip = value;
        }
    }

    public bool Dark
    {
        get
        {
            return _wpfSpinner.Dark;
        }
        set
        {
            _wpfSpinner.Dark = value;
        }
    }

    public WPFSpinnerHost()
    {
        // Assigning Child places the spinner, already created by the field initializer, inside the
        // host.
        base.Child = _wpfSpinner;
    }
}
