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
        // The server answer the view model asks for the remote terminal's access: refused.
        private class SonarServer : ISonarServerService
        {
            public event EventHandler LicenseChanged;
            public bool MapAccessGranted => false;
            public string Email => null;
            public bool RemoteTerminalAccessGranted => false;
            public void Authenticate(string email, string password, string appName, bool rememberMe) { }
            public bool GetMapAccess() => false;
            public bool GetRemoteTerminalAccess() => false;
            public void Initialize() { }
            public void SetCredentials(string userName, string password, bool rememberMe) { }
            public Tuple<string, string, bool> GetCredentials() => null;
        }

        private static void WithTerminalSetting(Terminals.Types stored, Action test)
        {
            DesktopProgram.Use(b => b.RegisterInstance(new SonarServer()).As<ISonarServerService>());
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
                new TerminalSettingsWindowViewModel { IsSonarMobile1Selected = true }.SaveChanges();
                Assert.Equal(Terminals.Types.SonarMobile1, SettingsManager.GetTerminalSetting());
                new TerminalSettingsWindowViewModel { IsWindowsMobileSelected = true }.SaveChanges();
                Assert.Equal(Terminals.Types.WindowsMobile6, SettingsManager.GetTerminalSetting());
                var reopened = new TerminalSettingsWindowViewModel();
                Assert.True(reopened.IsWindowsMobileSelected);
                Assert.False(reopened.IsNoTerminalSelected);
            });
        }

        [Fact]
        public void ASavedRemoteTerminalWithoutRemoteAccessFallsBackToNoTerminal()
        {
            WithTerminalSetting(Terminals.Types.Remote, () =>
            {
                var viewModel = new TerminalSettingsWindowViewModel();
                Assert.False(viewModel.IsInkasentMobile2Selected);
                Assert.False(viewModel.CanSelectInkasentMobile2);
                viewModel.SaveChanges();
                Assert.Equal(Terminals.Types.NoTerminal, SettingsManager.GetTerminalSetting());
            });
        }
    }
}
