using System.Windows;

namespace Torroza.Controls.AboutWindow.Views
{
    /// <summary>The program's name and version, with the change history one click away.</summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            VersionText.Text = Torroza.Models.Program.Current?.FullSemVer ?? Application.ResourceAssembly?.GetName().Version.ToString();
        }

        private void ChangeHistory_OnClick(object sender, RoutedEventArgs e)
        {
            new ChangeHistoryWindow { Owner = this }.ShowDialog();
        }
    }
}
