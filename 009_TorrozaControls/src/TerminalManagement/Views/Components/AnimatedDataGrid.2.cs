/*
 * DataGrid subclass animated through its Animate dependency property: changing it to true slides
 * the grid out to the right with a fade, and back to false slides it in again.
 */
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.Extensions;

namespace Torroza.Controls.TerminalManagement.Views.Components
{
  public class AnimatedDataGrid : DataGrid
  {
    public static readonly DependencyProperty AnimateProperty =
      DependencyProperty.Register(
      "Animate",
      typeof(bool),
      typeof(AnimatedDataGrid),
      new FrameworkPropertyMetadata(AnimateChanged));

    public bool Animate
    {
      get { return (bool)GetValue(AnimateProperty); }
      set { SetValue(AnimateProperty, value); }
    }

    /// <summary>
    /// Runs only on a value change, so an initial false, equal to the default, plays nothing.
    /// </summary>
    private static void AnimateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var adg = d as AnimatedDataGrid;

      if (adg == null)
        return;

      if (!(e.NewValue is bool))
        return;

      var animate = (bool)e.NewValue;

      if (animate)
        adg.SlideOutToRightAndFadeOut(300, false);
      else
        adg.SlideInFromRightAndFadeIn(300, false);
    }
  }
}
