using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ControlLibrary;

/// <summary>
/// Button showing the image On of its DataContext, or Off while IsDisable is true.
/// </summary>
public class ImageButton : Button
{
    public static readonly DependencyProperty IsDisableProperty = DependencyProperty.Register(nameof(IsDisable),
        typeof(bool), typeof(ImageButton), new PropertyMetadata(false, (d, e) => ((ImageButton)d).UpdateImage()));

    private readonly Image _image = new() { Stretch = Stretch.Uniform };

    public bool IsDisable
    {
        get => (bool)GetValue(IsDisableProperty);
        set => SetValue(IsDisableProperty, value);
    }

    public ImageButton()
    {
        Content = _image;
        UpdateImage();
    }

    private void UpdateImage() => _image.SetBinding(Image.SourceProperty, new Binding(IsDisable ? "Off" : "On"));
}
