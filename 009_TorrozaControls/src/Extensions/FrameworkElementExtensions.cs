/*
 * Extension methods that run short entrance and exit animations on an element. Each one builds a
 * fresh Storyboard from the StorybordExtensions pieces and begins it with the element as the
 * implicit target. The slide distance is the element's ActualWidth at call time, so an element
 * that has not been laid out yet (width 0) only fades. The optional scale step animates
 * RenderTransform's ScaleTransform.ScaleY, so the element must carry a ScaleTransform for that
 * path to resolve.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace Torroza.Controls.Extensions
{
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// ScaleUp takes no duration: it runs 50 ms from the start, alongside the slide and fade.
        /// </summary>
        public static void SlideInFromLeftAndFadeIn(this FrameworkElement element, int miliseconds, bool scaleUp = true)
        {
            var storybord = new Storyboard();
            storybord.AddSlideInFromLeft(element.ActualWidth, miliseconds);
            storybord.AddFadeIn(miliseconds);
            if (scaleUp) storybord.ScaleUp();
            storybord.Begin(element);
        }

        public static void SlideInFromRightAndFadeIn(this FrameworkElement element, int miliseconds, bool scaleUp = true)
        {
            var storybord = new Storyboard();
            storybord.AddSlideInFromRight(element.ActualWidth, miliseconds);
            storybord.AddFadeIn(miliseconds);
            if (scaleUp) storybord.ScaleUp();
            storybord.Begin(element);
        }

        /// <summary>
        /// ScaleDown is given the same duration as its start delay, so the height scale collapses
        /// to 0 only after the slide and fade have finished.
        /// </summary>
        public static void SlideOutToLeftAndFadeOut(this FrameworkElement element, int miliseconds, bool scaleDown = true)
        {
            var storybord = new Storyboard();
            storybord.AddSlideOutToLeft(element.ActualWidth, miliseconds);
            storybord.AddFadeOut(miliseconds);
            if (scaleDown) storybord.ScaleDown(miliseconds);
            storybord.Begin(element);
        }

        public static void SlideOutToRightAndFadeOut(this FrameworkElement element, int miliseconds, bool scaleDown = true)
        {
            var storybord = new Storyboard();
            storybord.AddSlideOutToRight(element.ActualWidth, miliseconds);
            storybord.AddFadeOut(miliseconds);
            if (scaleDown) storybord.ScaleDown(miliseconds);
            storybord.Begin(element);
        }

        /// <summary>
        /// Fades opacity from 1 to 0. After the fade the element is still laid out and
        /// hit-testable.
        /// </summary>
        public static void FadeOut(this FrameworkElement element, int miliseconds)
        {
            var storybord = new Storyboard();
            storybord.AddFadeOut(miliseconds);
            storybord.Begin(element);
        }

        public static void FadeIn(this FrameworkElement element, int miliseconds)
        {
            var storybord = new Storyboard();
            storybord.AddFadeIn(miliseconds);
            storybord.Begin(element);
        }
    }
}
