using System.Windows;

namespace Torroza.Controls.AboutWindow.Views
{
    /// <summary>The change history page (ChangeLog/HtmlContent*.html beside the program) in the browser control.</summary>
    public partial class ChangeHistoryWindow : Window
    {
        public ChangeHistoryWindow()
        {
            InitializeComponent();
        }
    }
}
