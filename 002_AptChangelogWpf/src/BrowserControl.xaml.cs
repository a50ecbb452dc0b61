/*
 * Shows HTML in the control's embedded web browser: assigning HtmlContent fires a change callback
 * that renders the content's markup as a page.
 */
using System.Windows;
using System.Windows.Controls;

namespace Apt.Changelog.Wpf
{
    public partial class BrowserControl : UserControl
    {
        /// <summary>
        /// Registered as attached under the name "HtmlContent", with OnHtmlChanged in its metadata.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.RegisterAttached("HtmlContent", typeof (IHtmlContent), typeof (BrowserControl), new FrameworkPropertyMetadata(OnHtmlChanged));

        public IHtmlContent HtmlContent
        {
            get { return (IHtmlContent) GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        public BrowserControl()
        {
            InitializeComponent();
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var browserControl = d as BrowserControl;
            var html = e.NewValue as IHtmlContent;

            // Setting null, or attaching the property to another element type, changes nothing, so
            // the previous page stays displayed.
            if (browserControl != null && html != null)
            {
                browserControl.WebBrowser1.NavigateToString(html.GetContent());
            }
        }
    }
}
