using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary
{
    public static class Animator
    {
        /// <summary>
        /// Animates toolbar visibility: fades in/out and slides horizontally or vertically.
        /// </summary>
        /// <param name="toolbar">Toolbar to animate</param>
        /// <param name="show">True to show, False to hide</param>
        /// <param name="durationSeconds">Animation duration in seconds</param>
        /// <param name="slideDistance">Distance to slide in pixels</param>
        /// <param name="vertical">True for a vertical toolbar (slides horizontally), False slides vertically</param>
        public static void AnimateToolBarVisibility(ToolBar toolbar, bool show, double durationSeconds = 0.3, double slideDistance = 30, bool vertical = false)
        {
            if (toolbar == null)
                return;

            // Ensure RenderTransform is a TranslateTransform
            if (toolbar.RenderTransform is not TranslateTransform)
                toolbar.RenderTransform = new TranslateTransform();

            // Opacity animation: fade in/out
            var opacityAnim = new DoubleAnimation
            {
                From = show ? 0 : 1,
                To = show ? 1 : 0,
                Duration = TimeSpan.FromSeconds(durationSeconds),
                // Release the animated value when the animation completes
                FillBehavior = FillBehavior.Stop
            };

            // Translation animation: slide in/out vertically or horizontally
            var slideAnim = new DoubleAnimation
            {
                From = show ? slideDistance : 0,
                To = show ? 0 : slideDistance,
                Duration = TimeSpan.FromSeconds(durationSeconds),
                // Release the animated value when the animation completes
                FillBehavior = FillBehavior.Stop
            };

            // FillBehavior.Stop returns the animated opacity to its local value at the end, so the
            // final value has to be written here or the toolbar would jump back.
            opacityAnim.Completed += (s, e) =>
            {
                // After animation completes set the explicit final opacity and
                // change Visibility so the control is removed from layout when hidden.
                toolbar.Opacity = show ? 1 : 0;
                toolbar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            };

            // Showing makes the toolbar visible and transparent before the fade starts so it takes
            // part in layout from the first frame; hiding collapses it only once the fade
            // completes.
            if (show)
            {
                toolbar.Visibility = Visibility.Visible;
                toolbar.Opacity = 0;
            }

            toolbar.BeginAnimation(UIElement.OpacityProperty, opacityAnim);
            // A vertical toolbar slides along X and a horizontal one along Y, by slideDistance
            // pixels; with Stop fill the offset returns to its local value, normally zero,
            // afterwards.
            if (vertical)
            {
                toolbar.RenderTransform.BeginAnimation(TranslateTransform.XProperty, slideAnim);
            }
            else
            {
                toolbar.RenderTransform.BeginAnimation(TranslateTransform.YProperty, slideAnim);
            }
            
        }
    }
}
