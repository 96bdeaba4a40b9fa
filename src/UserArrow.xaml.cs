/*
 * Draws an arrow whose shape and fill come from the Arrow and MyBrush dependency properties; each
 * change callback writes straight to the arrow element from the XAML part. Callbacks run only on a
 * change, so until a value is set the element keeps whatever the XAML gives it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary;

public partial class UserArrow
{
    public enum ArrowType { Up, Down, Left, Right, Unkown }

    /// <summary>
    /// Defaults to black, which does not invoke OnBrushChanged.
    /// </summary>
    public static readonly DependencyProperty MyBrushProperty =
        DependencyProperty.Register("MyBrush", typeof(Brush), typeof(UserArrow),
            new FrameworkPropertyMetadata(Brushes.Black, OnBrushChanged));

    public Brush? MyBrush
    {
        get => (Brush)GetValue(MyBrushProperty);
        set => SetValue(MyBrushProperty, value);
    }

    private static void OnBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var p = obj as UserArrow;
        if (p is null)
            return;
        p.arrow!.Brush = p.MyBrush;
    }

    public static readonly DependencyProperty ArrowProperty =
        DependencyProperty.Register("Arrow", typeof(ArrowType), typeof(UserArrow),
            new FrameworkPropertyMetadata(ArrowType.Unkown, OnArrowChanged));

    public ArrowType Arrow
    {
        get => (ArrowType)GetValue(ArrowProperty);
        set => SetValue(ArrowProperty, value);
    }

    /// <summary>
    /// Up and Down have their own paths; Left and Right reuse the Down path rotated by 90 and −90
    /// degrees. Unkown reaches the last branch and so gets the same shape as Right.
    /// </summary>
    private static void OnArrowChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        var p = obj as UserArrow;
        if (p is null)
            return;

        if (p.Arrow == ArrowType.Up)
        {
            p.arrow!.Geometry = Geometry.Parse("F1 M 24,21.25L 34,31.25L 34,24.5L 24,14L 14,24.5L 14,31.25L 24,21.25 Z ");
        }
        else if (p.Arrow == ArrowType.Down)
        {
            p.arrow!.Geometry = Geometry.Parse("F1 M 24,26.75L 14,16.75L 14,23.5L 24,34L 34,23.5L 34,16.75L 24,26.75 Z ");
        }
        else if (p.Arrow == ArrowType.Left)
        {
            var tmpGeometry = Geometry.Parse("F1 M 24,26.75L 14,16.75L 14,23.5L 24,34L 34,23.5L 34,16.75L 24,26.75 Z ").Clone();
            tmpGeometry.Transform = new RotateTransform(90);
            p.arrow!.Geometry = tmpGeometry;
        }
        else
        {
            var tmpGeometry = Geometry.Parse("F1 M 24,26.75L 14,16.75L 14,23.5L 24,34L 34,23.5L 34,16.75L 24,26.75 Z ").Clone();
            tmpGeometry.Transform = new RotateTransform(-90);
            p.arrow!.Geometry = tmpGeometry;
        }
    }

    public UserArrow()
    {
        InitializeComponent();
    }
}
