/*
 * A Button that exposes a Popup dependency property and lets code set the text of its inner
 * FilteringLabel element. FilteringPanel calls SetFilteringPanelContent to show the found and
 * total counts on the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torroza.Controls.FilteringControl
{
    /// <summary>
    /// Interaction logic for FilteringButton.xaml
    /// </summary>
    public partial class FilteringButton : Button
    {
        #region Fields and properties

        /// <summary>
        ///     Идентификатор свойства FilteringPopup.
        /// </summary>
        public static readonly DependencyProperty FilteringPopupProperty =
            DependencyProperty.Register("FilteringPopup", typeof (Popup), typeof (FilteringButton),
                                        new PropertyMetadata(OnFilteringPopupChanged));


        /// <summary>
        /// The popup associated with this button, stored as a dependency property so it can be
        /// bound from XAML.
        /// </summary>
        public Popup FilteringPopup
        {
            get { return (Popup) GetValue(FilteringPopupProperty); }
            set { SetValue(FilteringPopupProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        ///     Default constructor for the FilteringButton class.
        /// </summary>
        public FilteringButton()
        {
            InitializeComponent();
        }

        #endregion

        #region Dependency Property

        private static void OnFilteringPopupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the label's content with the given string; FilteringPanel passes a text such as
        /// "Found 12/340".
        /// </summary>
        public void SetFilteringPanelContent(string newLabel)
        {
            FilteringLabel.Content = newLabel;
        }

        #endregion
    }
}
