using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ControlLibrary;

/// <summary>
/// Caption close button drawing a cross in Foreground; while the mouse is over it the back and
/// the cross use hovBack and hovPath.
/// </summary>
public class CrossButton : Button
{
    public static readonly DependencyProperty hovBackProperty = DependencyProperty.Register(nameof(hovBack),
        typeof(Brush), typeof(CrossButton), new PropertyMetadata(Brushes.Red));

    public static readonly DependencyProperty hovPathProperty = DependencyProperty.Register(nameof(hovPath),
        typeof(Brush), typeof(CrossButton), new PropertyMetadata(Brushes.White));

    public Brush hovBack
    {
        get => (Brush)GetValue(hovBackProperty);
        set => SetValue(hovBackProperty, value);
    }

    public Brush hovPath
    {
        get => (Brush)GetValue(hovPathProperty);
        set => SetValue(hovPathProperty, value);
    }

    // No theme style of Button's: its fixed text colour would hide the cross on a dark caption, so
    // the cross takes the window's text colour.
    static CrossButton()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(CrossButton), new FrameworkPropertyMetadata(typeof(CrossButton)));
    }

    public CrossButton()
    {
        Focusable = false;

        var back = new FrameworkElementFactory(typeof(Border), "back");
        back.SetValue(Border.BackgroundProperty, Brushes.Transparent);
        var cross = new FrameworkElementFactory(typeof(Path), "cross");
        cross.SetValue(Path.DataProperty, Geometry.Parse("M0,0 L10,10 M10,0 L0,10"));
        cross.SetValue(Shape.StrokeThicknessProperty, 1.0);
        cross.SetValue(Shape.StrokeProperty, new TemplateBindingExtension(ForegroundProperty));
        cross.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
        cross.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
        cross.SetValue(SnapsToDevicePixelsProperty, true);
        back.AppendChild(cross);

        var over = new Trigger { Property = IsMouseOverProperty, Value = true };
        over.Setters.Add(new Setter(Border.BackgroundProperty,
            new Binding(nameof(hovBack)) { RelativeSource = RelativeSource.TemplatedParent }, "back"));
        over.Setters.Add(new Setter(Shape.StrokeProperty,
            new Binding(nameof(hovPath)) { RelativeSource = RelativeSource.TemplatedParent }, "cross"));
        var pressed = new Trigger { Property = IsPressedProperty, Value = true };
        pressed.Setters.Add(new Setter(OpacityProperty, 0.8, "back"));

        var template = new ControlTemplate(typeof(CrossButton)) { VisualTree = back };
        template.Triggers.Add(over);
        template.Triggers.Add(pressed);
        Template = template;
    }
}
