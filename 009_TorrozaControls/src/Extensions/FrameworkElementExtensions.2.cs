/*
 * Plays ready-made entrance and exit animations on an element. Each method fills a new Storyboard
 * through the StorybordExtensions helpers and starts it on the element, which becomes the target
 * of every child animation.
 */
namespace Torroza.Controls.Extensions
{
	using System.Windows;
	using System.Windows.Media.Animation;

	public static class FrameworkElementExtensions
	{
		public static void SlideInFromLeftAndFadeIn(this FrameworkElement element, int miliseconds, bool scaleUp = true)
		{
			var storybord = new Storyboard();
			// The slide distance is the element's current ActualWidth, so on an element not yet
			// laid out it is zero and only the fade is visible.
			storybord.AddSlideInFromLeft(element.ActualWidth, miliseconds);
			storybord.AddFadeIn(miliseconds);
			if (scaleUp)
				storybord.ScaleUp();

			storybord.Begin(element);
		}

		public static void SlideInFromRightAndFadeIn(this FrameworkElement element, int miliseconds, bool scaleUp = true)
		{
			var storybord = new Storyboard();
			storybord.AddSlideInFromRight(element.ActualWidth, miliseconds);
			storybord.AddFadeIn(miliseconds);
			if (scaleUp)
				storybord.ScaleUp();
			storybord.Begin(element);
		}

		public static void SlideOutToLeftAndFadeOut(this FrameworkElement element, int miliseconds, bool scaleDown = true)
		{
			var storybord = new Storyboard();
			storybord.AddSlideOutToLeft(element.ActualWidth, miliseconds);
			storybord.AddFadeOut(miliseconds);
			if (scaleDown)
				storybord.ScaleDown(miliseconds);
			storybord.Begin(element);
		}

		public static void SlideOutToRightAndFadeOut(this FrameworkElement element, int miliseconds, bool scaleDown = true)
		{
			var storybord = new Storyboard();
			storybord.AddSlideOutToRight(element.ActualWidth, miliseconds);
			storybord.AddFadeOut(miliseconds);
			if (scaleDown)
				storybord.ScaleDown(miliseconds);
			storybord.Begin(element);
		}

		public static void FadeOut(this FrameworkElement element, int miliseconds)
		{
			var storybord = new Storyboard();

			storybord.AddFadeOut(miliseconds);

			storybord.Begin(element);
		}

		public static void FadeIn(this FrameworkElement element, int miliseconds)
		{
			var storybord = new Storyboard();

			// Animates the element's opacity in over the given duration.
			storybord.AddFadeIn(miliseconds);

			storybord.Begin(element);
		}
	}
}
