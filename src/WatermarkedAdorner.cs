/*
 * Paints a one-line hint over a TextBox and lines it up with the box's own text, using the same
 * font, flow direction, alignment, border and padding, in a half-transparent copy of its
 * foreground. SetWatermarkText and ChangeTheme only store state and call InvalidateVisual.
 * OnRender reads the box's current size and layout on every pass, so the hint follows resizes
 * without any extra calls.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControlLibrary;

/// <summary>
/// Draws a hint text inside a text box; it takes no clicks, and the owner sets its Visibility.
/// </summary>
public class WatermarkedAdorner : Adorner
{
    private readonly TextBox _box;
    private string _text = "";
    private Brush _brush = Brushes.Gray;

    public WatermarkedAdorner(TextBox adornedElement) : base(adornedElement)
    {
        _box = adornedElement;
        // With hit testing off, clicks and focus pass through to the text box underneath.
        IsHitTestVisible = false;
        // Builds the real brush at once, replacing the gray default before the first render.
        ChangeTheme();
    }

    public void SetWatermarkText(string? text)
    {
        _text = text ?? "";
        InvalidateVisual();
    }

    /// <summary>
    /// 現在の前景色を半透明にしたブラシで描き直す (ライト/ダーク切替後も読めるように)
    /// </summary>
    public void ChangeTheme()
    {
        // The Foreground brush may be frozen or shared, so it is cloned before its opacity is
        // halved. Freezing the clone keeps it fixed while it is rendered.
        var brush = (_box.Foreground ?? Brushes.Gray).Clone();
        brush.Opacity *= 0.5;
        brush.Freeze();
        _brush = brush;
        InvalidateVisual();
    }

    protected override void OnRender(DrawingContext dc)
    {
        var size = _box.RenderSize;
        var border = _box.BorderThickness;
        var pad = _box.Padding;
        // The text box view keeps 2px on each side for the caret.
        double left = border.Left + pad.Left + 2;
        // Example: width 200 with border 1 and padding 2 on each side gives left 5 and width 190.
        // A width of zero or less leaves no room, so nothing is drawn.
        double width = size.Width - left - border.Right - pad.Right - 2;
        if (_text.Length == 0 || width <= 0)
            return;

        var ft = new FormattedText(_text, CultureInfo.CurrentUICulture, _box.FlowDirection,
            new Typeface(_box.FontFamily, _box.FontStyle, _box.FontWeight, _box.FontStretch),
            _box.FontSize, _brush, VisualTreeHelper.GetDpi(this).PixelsPerDip)
        {
            MaxTextWidth = width,
            MaxLineCount = 1,
            Trimming = TextTrimming.CharacterEllipsis,
            TextAlignment = _box.TextAlignment
        };
        // Center ignores border and padding. Top and Stretch both take the default branch.
        double top = _box.VerticalContentAlignment switch
        {
            VerticalAlignment.Center => (size.Height - ft.Height) / 2,
            VerticalAlignment.Bottom => size.Height - border.Bottom - pad.Bottom - ft.Height,
            _ => border.Top + pad.Top
        };
        // Clipping to the box's bounds keeps an oversized font from drawing outside it.
        dc.PushClip(new RectangleGeometry(new Rect(size)));
        dc.DrawText(ft, new Point(left, top));
        dc.Pop();
    }
}
