using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;

namespace Torroza.Controls.TestVersionInfo
{
    /// <summary>Tells the user this is a test version; OK goes on (optionally never asking again), Cancel ends the program.</summary>
    public partial class TestVersionInfo : Window
    {
        public TestVersionInfo()
        {
            InitializeComponent();
            InfoText.Text = LanguageManager.String("TestVersionInfo");
            DoNotShowAgain.Content = LanguageManager.String("DoNotShowAgain");
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            if (DoNotShowAgain.IsChecked == true)
            {
                SettingsManager.Current.DoNotShowTestVersionInfoAgain = true;
                SettingsManager.Current.Save();
            }
            DialogResult = true;
        }
    }
}
