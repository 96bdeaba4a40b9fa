/*
 * Slider that rewrites the text of its automatic tooltip while the thumb is dragged. A TipValue
 * subscriber supplies the text; failing that, AutoToolTipFormat is applied to the value text the
 * base wrote. The base's tooltip is reached by reflection and cached once found.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ControlLibrary;

public class UserSlider : Slider
{
    public delegate string GetTipValueHandler();

    private ToolTip? _autoToolTip;

    public string? AutoToolTipFormat { get; set; }
    public event GetTipValueHandler? TipValue;

    static UserSlider()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(UserSlider),
            new FrameworkPropertyMetadata(typeof(UserSlider)));
    }

    /// <summary>
    /// The base runs first so its tooltip text exists before it is replaced.
    /// </summary>
    protected override void OnThumbDragStarted(DragStartedEventArgs e)
    {
        base.OnThumbDragStarted(e);
        FormatAutoToolTipContent();
    }

    protected override void OnThumbDragDelta(DragDeltaEventArgs e)
    {
        base.OnThumbDragDelta(e);
        FormatAutoToolTipContent();
    }

    /// <summary>
    /// With format "{0} s" and base text "12", the tip shows "12 s". With several TipValue
    /// subscribers, the last one's return is used.
    /// </summary>
    private void FormatAutoToolTipContent()
    {
        if (AutoToolTip is null)
            return;
        if (TipValue is not null)
            AutoToolTip.Content = TipValue();
        else if (!string.IsNullOrEmpty(AutoToolTipFormat))
            AutoToolTip.Content = string.Format(AutoToolTipFormat, AutoToolTip.Content);
    }

    /// <summary>
    /// Reads the private tip field of Slider by reflection; null until the base has created it
    /// during a drag, and always null while AutoToolTipPlacement is None.
    /// </summary>
    private ToolTip AutoToolTip
    {
        get
        {
            // Cached only once non-null, so the lookup repeats until the base creates the tooltip.
            if (_autoToolTip == null)
            {
                var fi = typeof(Slider).GetField("_autoToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                _autoToolTip = fi.GetValue(this) as ToolTip;
            }
            return _autoToolTip;
        }
    }
}
