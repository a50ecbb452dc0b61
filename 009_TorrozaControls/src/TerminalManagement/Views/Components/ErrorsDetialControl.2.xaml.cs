/*
 * Adds a bool dependency property that animates the control whenever it changes: true slides it in
 * from the left while fading in, and false slides it out to the left while fading out.
 */
using System.Windows;
using Torroza.Controls.Extensions;

namespace Torroza.Controls.TerminalManagement.Views.Components
{
    /// <summary>
    /// Interaction logic for ErrorsDetialControl.xaml
    /// </summary>
    public partial class ErrorsDetialControl
    {
        public ErrorsDetialControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The default is false, so the change callback doesn't run when false is set first, and no
        /// slide-out plays.
        /// </summary>
        public static readonly DependencyProperty AniamteProperty =
            DependencyProperty.Register(nameof(Aniamte), typeof(bool), typeof(ErrorsDetialControl),
                new FrameworkPropertyMetadata(AnimatePropertyChanged));

        public bool Aniamte
        {
            get => (bool) GetValue(AniamteProperty);
            set => SetValue(AniamteProperty, value);
        }

        private static void AnimatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ErrorsDetialControl;
            if (control == null) return;
            if (!(e.NewValue is bool condition)) return;
            // Both directions use the same duration of 300.
            if (condition == false) control.SlideOutToLeftAndFadeOut(duration: 300);
            else control.SlideInFromLeftAndFadeIn(duration: 300);
        }
    }
}
