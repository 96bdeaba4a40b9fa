using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControlLibrary;

/// <summary>
/// Text box that overlays a watermark hint through an adorner, shown only while the text is empty.
/// </summary>
public class TextBoxAssist : TextBox
{
    public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark",
        typeof(string),
        typeof(TextBoxAssist),
        new UIPropertyMetadata("", (d, e) => (d as TextBoxAssist)?.OnWatermarkPropertyChanged(e)));

    private WatermarkedAdorner? MyAdorner;

    public string Watermark
    {
        get => (string)GetValue(WatermarkProperty);
        set => SetValue(WatermarkProperty, value);
    }

    protected override void OnInitialized(EventArgs e)
    {
        base.OnInitialized(e);
        Loaded += InitializeAdorner;
    }

    /// <summary>
    /// Runs on Loaded because the adorner layer is only reachable once the box is in a visual tree;
    /// the hint text is copied in before the adorner is added, and the one from an earlier load is
    /// taken out first.
    /// </summary>
    private void InitializeAdorner(object? sender, RoutedEventArgs e)
    {
        AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
        if (MyAdorner is not null)
            (VisualTreeHelper.GetParent(MyAdorner) as AdornerLayer)?.Remove(MyAdorner);
        MyAdorner = new WatermarkedAdorner(this);
        MyAdorner.SetWatermarkText(Watermark);
        layer.Add(MyAdorner);
        Refresh();
    }

    /// <summary>
    /// Throws if called before Loaded has created the adorner.
    /// </summary>
    public void ChangeTheme() => MyAdorner!.ChangeTheme();

    public void Refresh()
    {
        if (MyAdorner is not null)
            MyAdorner.Visibility = string.IsNullOrEmpty(Text) ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// The base raises TextChanged, then the watermark visibility is updated.
    /// </summary>
    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        base.OnTextChanged(e);
        Refresh();
    }

    /// <summary>
    /// Changes before Loaded are not lost, since InitializeAdorner reads the current Watermark.
    /// </summary>
    protected void OnWatermarkPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        if (MyAdorner is not null)
            MyAdorner.SetWatermarkText(e.NewValue as string);
    }
}
