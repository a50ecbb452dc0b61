/*
 * Builders that each add one animation to a Storyboard without a target object, so the animation
 * applies to whatever element the storyboard is begun on. The slide builders animate Margin, the
 * fade builders animate Opacity, the scale builders animate ScaleY through RenderTransform, and
 * VisibilityAnimation switches Visibility.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Torroza.Controls.Extensions
{
    public static class StorybordExtensions
    {
        /// <summary>
        /// Shifts the element left by its width while keeping its size: left margin -w and right
        /// margin +w. Example: w=200 starts at Margin(-200,0,200,0) and ends at 0. The end value
        /// replaces any margin the element had.
        /// </summary>
        public static void AddSlideInFromLeft(this Storyboard storybord, double widtth, int miliseconds )
        {
            var animation = new ThicknessAnimation()
            {
                To = new Thickness(0d),
                From = new Thickness(-widtth, 0, widtth, 0),
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds))
            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));

            storybord.Children.Add(animation);
        }
        /// <summary>
        /// Same as AddSlideInFromLeft, but starts offset by +w to the right.
        /// </summary>
        public static void AddSlideInFromRight(this Storyboard storybord, double widtth, int miliseconds)
        {
            var animation = new ThicknessAnimation()
            {
                To = new Thickness(0d),
                From = new Thickness(widtth, 0, -widtth, 0),
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds))
            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));

            storybord.Children.Add(animation);
        }

        /// <summary>
        /// Ends offset one width to the right. With the default HoldEnd fill, the element stays
        /// there after the animation.
        /// </summary>
        public static void AddSlideOutToRight(this Storyboard storybord, double widtth, int miliseconds)
        {
            var animation = new ThicknessAnimation()
            {
                From = new Thickness(0d),
                To = new Thickness(widtth, 0, -widtth, 0),
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds))
            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));

            storybord.Children.Add(animation);
        }

        /// <summary>
        /// Mirror of AddSlideOutToRight, ending offset one width to the left.
        /// </summary>
        public static void AddSlideOutToLeft(this Storyboard storybord, double widtth, int miliseconds)
        {
            var animation = new ThicknessAnimation()
            {
                From = new Thickness(0d),
                To = new Thickness(-widtth, 0, widtth, 0),
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds))
            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));

            storybord.Children.Add(animation);
        }

        /// <summary>
        /// Uses a single discrete key frame at the given time, so the element stays as it is until
        /// then and is Collapsed from that moment.
        /// </summary>
        public static void VisibilityAnimation(this Storyboard storyboard, int miliseconds)
        {
            var animation = new ObjectAnimationUsingKeyFrames();
            animation.BeginTime = TimeSpan.FromSeconds(0);
            Storyboard.SetTargetProperty(animation, new PropertyPath("Visibility"));
            DiscreteObjectKeyFrame kf = new DiscreteObjectKeyFrame(Visibility.Collapsed, TimeSpan.FromMilliseconds(miliseconds));
            animation.KeyFrames.Add(kf);
            storyboard.Children.Add(animation);
        }
        /// <summary>
        /// Explicit From makes the element start fully transparent even if it was already visible.
        /// </summary>
        public static void AddFadeIn(this Storyboard storybord, int miliseconds)
        {
            var animation = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds)),
                From = 0,
                To = 1,


            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));

            storybord.Children.Add(animation);
        }

        /// <summary>
        /// Starts from full opacity regardless of the current value and holds at 0 when done.
        /// </summary>
        public static void AddFadeOut(this Storyboard storybord, int miliseconds)
        {
            var animation = new DoubleAnimation()
            {
                Duration = new Duration(TimeSpan.FromMilliseconds(miliseconds)),
                From = 1,
                To = 0

            };

            Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));

            storybord.Children.Add(animation);

        }

        /// <summary>
        /// Has no From, so it shrinks from the current ScaleY. The delay lets the other animations
        /// in the same storyboard finish first.
        /// </summary>
        public static void ScaleDown(this Storyboard storybord, int miliseconds)
        {

            var animation = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(50),
                BeginTime = TimeSpan.FromMilliseconds(miliseconds),
                To = 0
            };

            // The owner-qualified path string is parsed by PropertyPathConverter because it passes
            // through RenderTransform to reach ScaleTransform.ScaleY.
            Storyboard.SetTargetProperty(animation, (PropertyPath)new PropertyPathConverter().ConvertFromString("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

            storybord.Children.Add(animation);
        }

        /// <summary>
        /// Restores ScaleY to 1 within 50 ms from the start, undoing an earlier ScaleDown.
        /// </summary>
        public static void ScaleUp(this Storyboard storybord)
        {

            var animation = new DoubleAnimation()
            {
                Duration = TimeSpan.FromMilliseconds(50),
                BeginTime = TimeSpan.FromMilliseconds(0),
                To = 1
            };

            Storyboard.SetTargetProperty(animation, (PropertyPath)new PropertyPathConverter().ConvertFromString("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

            storybord.Children.Add(animation);
        }
    }
}
