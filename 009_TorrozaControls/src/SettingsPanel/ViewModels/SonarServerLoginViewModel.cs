/*
 * Collects login details for ISonarServerService, prefilled from the credentials the service
 * returns. AcceptCommand is enabled only when both email and password are non-blank. On accept the
 * view model authenticates, stores the credentials, refreshes map and remote-terminal access, then
 * asks the view to close. On any failure it clears the stored credentials, refreshes access again
 * and shows the exception message translated as a language key. In both cases it raises
 * notifications named MapAccessGranted and RemoteTerminalAccessGranted, so access indicators bound
 * to those names reread. Each service use resolves the service in a fresh lifetime scope of
 * Program.Container.
 */
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;

using System;
using System.Windows;

using GalaSoft.MvvmLight.Command;

using Autofac;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class SonarServerLoginViewModel : ValidateViewModelBase
    {
        private string _email;
        private string _password;
        private bool _rememberMe;

        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged(nameof(Email));
                // Every edit re-evaluates the command, so the button follows
                // CanExecuteAcceptCommand as the user types.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(nameof(Password));
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        public bool RememberMe
        {
            get { return _rememberMe; }
            set
            {
                _rememberMe = value;
                RaisePropertyChanged(nameof(RememberMe));
            }
        }

        private RelayCommand _acceptCommand;
        public RelayCommand AcceptCommand
        {
            // Created lazily; the first Email or Password assignment in the constructor already
            // creates it.
            get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommandExecuted, CanExecuteAcceptCommand)); }
        }

        public event EventHandler OnCloseWindowRequest;

        public SonarServerLoginViewModel()
        {
            var credential = GetCredential();
            // A null result leaves both fields null, so the command stays disabled until the user
            // types both values.
            if (credential != null)
            {
                Email = credential.Item1;
                Password = credential.Item2;
                RememberMe = credential.Item3;
            }
            // Needed when no credentials came back, since then no setter has refreshed the
            // command.
            AcceptCommand.RaiseCanExecuteChanged();
        }

        private bool CanExecuteAcceptCommand()
        {
            return (!string.IsNullOrWhiteSpace(Email) && !string.IsNullOrWhiteSpace(Password));
        }

        private void OnAcceptCommandExecuted()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<ISonarServerService>();

                try
                {
                    // Credentials are stored only after Authenticate returns without throwing, and
                    // access is queried only after they are stored.
                    service.Authenticate(Email, Password, "InkasentPC", RememberMe);
                    SetCredentials(Email, Password, RememberMe);
                    service.GetMapAccess();
                    service.GetRemoteTerminalAccess();
                    // The close request is raised only on the success path; on failure the window
                    // stays open with the entered values.
                    InvokeOnCloseWindowRequest();
                }
                catch (Exception ex)
                {
                    try
                    {
                        // Any exception from the try lands here, including one from the access
                        // queries after the credentials were saved, so those credentials are wiped
                        // as well. Errors during this cleanup are swallowed, so the original
                        // message is the one shown.
                        ClearCredentials();
                        service.GetMapAccess();
                        service.GetRemoteTerminalAccess();
                    }
                    catch (Exception) { }
                    // The exception message is used as a language key and shown over the main
                    // window.
                    MessageBox.Show(System.Windows.Application.Current.MainWindow, LanguageManager.Current.GetString(ex.Message, false));
                }
                finally
                {
                    // Runs on both paths, so bindings reread the access state whether login
                    // succeeded or not.
                    RaisePropertyChanged("MapAccessGranted");
                    RaisePropertyChanged("RemoteTerminalAccessGranted");
                }
            }
        }

        /// <summary>
        /// Очистка текущих логина и пароля.
        /// </summary>
        internal void ClearCredentials()
        {
            // Stores null login and password with rememberMe false. A failure is shown in a
            // message box instead of being thrown to the caller.
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                try
                {
                    SetCredentials(null, null, false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(System.Windows.Application.Current.MainWindow, LanguageManager.Current.GetString(ex.Message, false));
                }
                finally
                {
                    scope.Resolve<ISonarServerService>();
                    // The access notifications are raised even when clearing failed.
                    RaisePropertyChanged("MapAccessGranted");
                    RaisePropertyChanged("RemoteTerminalAccessGranted");
                }
            }
        }

        protected virtual void InvokeOnCloseWindowRequest()
        {
            OnCloseWindowRequest?.Invoke(this, EventArgs.Empty);
        }

        #region Database working methods

        /// <summary>
        /// Get Sonar Server credentials from database
        /// </summary>
        /// <returns>Credentials. Item1 - username; Item2 - password; Item3 - rememberMe (bool)</returns>
        private static Tuple<string, string, bool> GetCredential()
        {
            // Returns whatever the service gives back; the constructor handles a null result.
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<ISonarServerService>();
                return service.GetCredentials();
            }
        }

        /// <summary>
        /// Set Sonar Server credential to database
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <returns>Success of setting the credentials</returns>
        private static bool SetCredentials(string username, string password, bool rememberMe)
        {
            // Exceptions from the service are not caught here, and both callers wrap this call in
            // try blocks. The return value is true whenever the call completes.
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<ISonarServerService>();
                service.SetCredentials(username, password, rememberMe);
            }
            return true;
        }

        #endregion

        public override void Cleanup()
        {
            // Drops the close-request subscribers before the base cleanup.
            OnCloseWindowRequest = null;
            base.Cleanup();
        }
    }
}
