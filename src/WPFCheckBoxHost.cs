/*
 * A Windows Forms host that wraps a single FormsCheckBox and maps its checked state, caption,
 * tooltip and theme onto Forms-style properties. WPF clicks are forwarded as Forms Click events,
 * and the inner control is reachable directly through O.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace ControlLibrary;

public class WPFCheckBoxHost : ElementHost
{
    private FormsCheckBox _wpfCheck = new FormsCheckBox();

    public FormsCheckBox O => _wpfCheck;

    public bool Checked
    {
        get
        {
            // An indeterminate (null) state reads as unchecked.
            return _wpfCheck.IsChecked.GetValueOrDefault();
        }
        set
        {
            _wpfCheck.IsChecked = value;
        }
    }

    public override string Text
    {
        get
        {
            // In design mode an empty string is returned instead of the content.
            if (!DesignMode)
            {
                return (string)_wpfCheck.Content;
            }
            return "";
        }
        set
        {
            // Ampersands become underscores, turning the Forms mnemonic marker into the WPF
            // access-key marker.
            _wpfCheck.Content = value.Replace('&', '_');
        }
    }

    public string Tips
    {
        get
        {
            if (!DesignMode)
            {
                return (string)_wpfCheck.ToolTip;
            }
            return "";
        }
        set
        {
            _wpfCheck.ToolTip = value;
        }
    }

    public bool Dark
    {
        get
        {
            return _wpfCheck.Dark;
        }
        set
        {
            _wpfCheck.Dark = value;
        }
    }

    public WPFCheckBoxHost()
    {
        base.Child = _wpfCheck;
        // Forwarding the click through OnClick lets Forms handlers subscribe to the host's Click
        // event.
        _wpfCheck.Click += delegate
        {
            OnClick(null);
        };
    }
}
