/*
 * Tests how the terminal settings window's view model turns its selection flags into the stored
 * terminal type, and how it handles a stored terminal that is no longer allowed.
 * WithTerminalSetting registers a RefusingSonarServer as the ISonarServerService, saves the given
 * terminal type and runs the test. It then puts back the setting that was there before. Each test
 * builds the view model after that setup, so the view model reads the prepared setting.
 */
using System;
using Autofac;
using Torroza.Assets.Settings;
using Torroza.Controls.SettingsPanel.ViewModels;
using Torroza.Models.Models.SonarServer;
using Xunit;

namespace Torroza.Tests
{
    [Collection("Settings")]
    public class TerminalSettingsTests
    {
        private static void WithTerminalSetting(Terminals.Types stored, Action test)
        {
            // The program's container is set up with a RefusingSonarServer in place of
            // ISonarServerService before any view model asks for one.
            DesktopProgram.Use(b => b.RegisterInstance(new RefusingSonarServer()).As<ISonarServerService>());
            // The current terminal setting is captured so the finally block can restore it even
            // when the test fails.
            var saved = SettingsManager.GetTerminalSetting();
            try
            {
                SettingsManager.SaveSetting(Types.Terminal, stored);
                test();
            }
            finally { SettingsManager.SaveSetting(Types.Terminal, saved); }
        }

        [Fact]
        public void TheChosenTerminalIsSavedAsTheKindTheProgramCreatesAndShownSelectedNextTime()
        {
            WithTerminalSetting(Terminals.Types.NoTerminal, () =>
            {
                // Each SaveChanges stores the type matching the selected flag: SonarMobile1 for
                // IsSonarMobile1Selected, and WindowsMobile6 for IsWindowsMobileSelected.
                new TerminalSettingsWindowViewModel { IsSonarMobile1Selected = true }.SaveChanges();
                Assert.Equal(Terminals.Types.SonarMobile1, SettingsManager.GetTerminalSetting());
                new TerminalSettingsWindowViewModel { IsWindowsMobileSelected = true }.SaveChanges();
                Assert.Equal(Terminals.Types.WindowsMobile6, SettingsManager.GetTerminalSetting());
                // A new view model takes its selection from the saved setting, so only the
                // WindowsMobile flag is set.
                var reopened = new TerminalSettingsWindowViewModel();
                Assert.True(reopened.IsWindowsMobileSelected);
                Assert.False(reopened.IsNoTerminalSelected);
            });
        }

        [Fact]
        public void ASavedAndroidTerminalFoundUnavailableIsSavedAsNoTerminal()
        {
            WithTerminalSetting(Terminals.Types.Android, () =>
            {
                // Android is made unselectable after construction, so saving replaces the stored
                // Android setting with NoTerminal.
                var viewModel = new TerminalSettingsWindowViewModel { CanSelectAndroid = false };
                viewModel.SaveChanges();
                Assert.Equal(Terminals.Types.NoTerminal, SettingsManager.GetTerminalSetting());
            });
        }

        [Fact]
        public void ASavedRemoteTerminalWithoutRemoteAccessFallsBackToNoTerminal()
        {
            WithTerminalSetting(Terminals.Types.Remote, () =>
            {
                var viewModel = new TerminalSettingsWindowViewModel();
                // With Remote stored, the view model's InkasentMobile2 flags are neither selected
                // nor selectable, and saving then falls back to NoTerminal.
                Assert.False(viewModel.IsInkasentMobile2Selected);
                Assert.False(viewModel.CanSelectInkasentMobile2);
                viewModel.SaveChanges();
                Assert.Equal(Terminals.Types.NoTerminal, SettingsManager.GetTerminalSetting());
            });
        }
    }
}
