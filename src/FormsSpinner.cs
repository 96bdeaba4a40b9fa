/*
 * A SpinnerControl that exposes its decimal value as an int and re-themes its resources when Dark
 * is set.
 */
using System;

namespace ControlLibrary;

public class FormsSpinner : SpinnerControl
{
    private bool theme;

    public int Value
    {
        get
        {
            // decimal.ToInt32 truncates toward zero, so 2.7 reads as 2.
            return decimal.ToInt32(MyValue);
        }
        set
        {
            MyValue = Convert.ToDecimal(value);
        }
    }

    public bool Dark
    {
        get
        {
            return theme;
        }
        set
        {
            theme = value;
            ColorTheme.BaseTheme(theme, base.Resources);
            ColorTheme.ToolTipTheme(theme, base.Resources);
            ColorTheme.TextBoxTheme(theme, base.Resources);
            ColorTheme.ComboBoxTheme(theme, base.Resources);
        }
    }
}
