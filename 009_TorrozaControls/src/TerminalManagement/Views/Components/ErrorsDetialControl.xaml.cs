using System;
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.Extensions;

namespace Torroza.Controls.TerminalManagement.Views.Components
{
    /// <summary>
    /// Interaction logic for ErrorsDetialControl.xaml
    /// </summary>
    public partial class ErrorsDetialControl
    {
        /// <summary>
        /// Registered under the name "Aniamte", so XAML bindings must use that exact spelling. The
        /// default is false. The callback runs only when the value changes, so the default alone
        /// starts no animation.
        /// </summary>
        public static readonly DependencyProperty AniamteProperty = DependencyProperty.Register("Aniamte",typeof(bool),typeof(ErrorsDetialControl), 
            new FrameworkPropertyMetadata(new PropertyChangedCallback(AnimatePropertyChanged)));
        /// <summary>
        /// Gets or sets the animate.
        /// </summary>
        /// <value>
        /// The animate.
        /// </value>
        public Boolean Aniamte { get => (Boolean)GetValue(AniamteProperty); set { SetValue(AniamteProperty,value); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorsDetialControl" /> class.
        /// </summary>
        public ErrorsDetialControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Animates the property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        static void AnimatePropertyChanged(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            ErrorsDetialControl control = d as ErrorsDetialControl;

            if (control==null)
                return;

            // Ignores values that are not bool, such as a cleared value.
            if (!(e.NewValue is bool))
                return;

                // false slides the control out to the left and fades it, and true brings it back
                // in. Both use the same duration argument of 300.
                if (!(bool)e.NewValue)
                {
                    control.SlideOutToLeftAndFadeOut(300, false);
                }
                else
                {
                    control.SlideInFromLeftAndFadeIn(300, false);
                }
            

           
        }
    }
}
