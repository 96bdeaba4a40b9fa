using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;

namespace ControlLibrary;

/// <summary>
/// Message boxes and short-lived tips shown over a window.
/// </summary>
public static class MsgBox
{
    /// <summary>
    /// A null owner shows an unowned box.
    /// </summary>
    public static MessageBoxResult Show(Window? owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        => owner is null
            ? MessageBox.Show(text, caption, button, icon)
            : MessageBox.Show(owner, text, caption, button, icon);

    /// <summary>
    /// Tip in the system tooltip colours, closed after time milliseconds.
    /// </summary>
    public static void PopupTip(Window win, string text, PlacementMode mode, int time = 1500, double fontSize = 16)
        => PopupTip(win, text, SystemColors.InfoTextColor, SystemColors.InfoColor, mode, time, fontSize);

    public static void PopupTip(Window win, string text, Color fore, Color back, PlacementMode mode, int time = 1500, double fontSize = 16)
    {
        var popup = new Popup
        {
            PlacementTarget = win,
            Placement = mode,
            AllowsTransparency = true,
            PopupAnimation = PopupAnimation.Fade,
            Child = new Border
            {
                Background = new SolidColorBrush(back),
                BorderBrush = new SolidColorBrush(fore),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(10, 4, 10, 4),
                Child = new TextBlock { Text = text, FontSize = fontSize, Foreground = new SolidColorBrush(fore) },
            },
        };
        popup.IsOpen = true;

        var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(time) };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            popup.IsOpen = false;
        };
        timer.Start();
    }
}
