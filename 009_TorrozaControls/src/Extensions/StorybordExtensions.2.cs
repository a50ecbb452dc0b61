/*
 * Adds single animations to a Storyboard without setting a target, so the element passed to Begin
 * is the one animated. Slides move Margin by a given width, fades move Opacity between 0 and 1,
 * and the scale steps change the ScaleY of a ScaleTransform. One helper collapses Visibility at a
 * set time. All durations are whole milliseconds.
 */
namespace Torroza.Controls.Extensions
{
	using System;
	using System.Windows;
	using System.Windows.Media.Animation;

	public static class StorybordExtensions
	{
		public static void AddSlideInFromLeft(this Storyboard storybord, double widtth, int miliseconds)
		{
			// Shifting the left and right margins by opposite amounts moves the element without
			// changing its width; with widtth 200 it starts at (-200,0,200,0), fully left of its
			// place, and ends at zero margin.
			var animation = new ThicknessAnimation
			{
				To = new Thickness(0),
				From = new Thickness(-widtth, 0, widtth, 0),
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds)
			};
			// Margin is a Thickness, which is why a ThicknessAnimation is used.
			Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));
			storybord.Children.Add(animation);
		}
		public static void AddSlideInFromRight(this Storyboard storybord, double widtth, int miliseconds)
		{
			var animation = new ThicknessAnimation
			{
				To = new Thickness(0),
				From = new Thickness(widtth, 0, -widtth, 0),
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds)
			};

			Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));
			storybord.Children.Add(animation);
		}

		public static void AddSlideOutToRight(this Storyboard storybord, double widtth, int miliseconds)
		{
			// Mirror of the slide-in from the right: it starts at zero margin and ends shifted
			// right by the width.
			var animation = new ThicknessAnimation
			{
				From = new Thickness(0),
				To = new Thickness(widtth, 0, -widtth, 0),
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds)
			};

			Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));
			storybord.Children.Add(animation);
		}

		public static void AddSlideOutToLeft(this Storyboard storybord, double widtth, int miliseconds)
		{
			var animation = new ThicknessAnimation
			{
				From = new Thickness(0),
				To = new Thickness(-widtth, 0, widtth, 0),
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds)
			};

			Storyboard.SetTargetProperty(animation, new PropertyPath("Margin"));
			storybord.Children.Add(animation);
		}

		public static void VisibilityAnimation(this Storyboard storyboard, int miliseconds)
		{
			// Starts at once; the single discrete key frame switches Visibility to Collapsed after
			// the given milliseconds, with no change before that.
			var animation = new ObjectAnimationUsingKeyFrames
			{
				BeginTime = TimeSpan.FromSeconds(0)
			};
			Storyboard.SetTargetProperty(animation, new PropertyPath("Visibility"));

			var keyFrame = new DiscreteObjectKeyFrame(Visibility.Collapsed, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(miliseconds)));

			// Add KeyFrame to Storyboard 
			animation.KeyFrames.Add(keyFrame);
			storyboard.Children.Add(animation);
		}

		public static void AddFadeIn(this Storyboard storybord, int miliseconds)
		{
			// new TimeSpan(0,0,0,0,ms) is ms milliseconds, e.g. 250 gives a quarter second; the
			// fade always starts from fully transparent, even if the element was already visible.
			var animation = new DoubleAnimation
			{
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds),
				From = 0,
				To = 1
			};

			Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
			storybord.Children.Add(animation);
		}

		public static void AddFadeOut(this Storyboard storybord, int miliseconds)
		{
			var animation = new DoubleAnimation
			{
				Duration = new TimeSpan(0, 0, 0, 0, miliseconds),
				From = 1,
				To = 0
			};

			Storyboard.SetTargetProperty(animation, new PropertyPath("Opacity"));
			storybord.Children.Add(animation);
		}

		public static void ScaleDown(this Storyboard storybord, int miliseconds)
		{
			// Fixed 50 ms duration, delayed by the given milliseconds so it follows slides and
			// fades of the same length.
			var animation = new DoubleAnimation
			{
				Duration = new TimeSpan(0, 0, 0, 0, 50),
				BeginTime = TimeSpan.FromMilliseconds(miliseconds),
				To = 0
			};

			// The parenthesised path reaches ScaleY through RenderTransform, and the converter
			// parses that string into a PropertyPath.
			var converter = new PropertyPathConverter();
			Storyboard.SetTargetProperty(animation,
				(PropertyPath)converter.ConvertFromString("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

			storybord.Children.Add(animation);
		}

		public static void ScaleUp(this Storyboard storybord)
		{
			// Without From, it grows from whatever ScaleY the element has up to 1, starting
			// immediately.
			var animation = new DoubleAnimation
			{
				Duration = new TimeSpan(0, 0, 0, 0, 50),
				BeginTime = TimeSpan.FromMilliseconds(0),
				To = 1
			};

			var converter = new PropertyPathConverter();
			Storyboard.SetTargetProperty(animation,
				(PropertyPath)converter.ConvertFromString("(FrameworkElement.RenderTransform).(ScaleTransform.ScaleY)"));

			storybord.Children.Add(animation);
		}
	}
}
