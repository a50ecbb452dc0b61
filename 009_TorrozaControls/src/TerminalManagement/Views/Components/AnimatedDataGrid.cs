/*
 * A DataGrid that animates when its Animate dependency property changes. Setting it to true slides
 * the grid out to the right and fades it out; setting it to false slides it back in from the right
 * and fades it in.
 */
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.Extensions;

namespace Torroza.Controls.TerminalManagement.Views.Components
{
    public class AnimatedDataGrid : DataGrid
    {
        public static readonly DependencyProperty AnimateProperty = DependencyProperty.Register(
     "Animate", typeof(bool), typeof(AnimatedDataGrid), new FrameworkPropertyMetadata(AnimateChanged));

        public bool Animate
        {
            get { return (bool)GetValue(AnimateProperty); }
            set { SetValue(AnimateProperty, value); }
        }

        private static void AnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as AnimatedDataGrid;
            if (c == null) return;

            if (!(e.NewValue is bool))
                return;

            // The animation runs only on a real change of value, because the callback is not
            // raised when the same value is set again.
            if ((bool)e.NewValue)
                c.SlideOutToRightAndFadeOut();
            else
                c.SlideInFromRightAndFadeIn();
        }

    }
}
