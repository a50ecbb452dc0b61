/*
 * Lets the user view and replace the licence key, checking each value with IIm4LicenceService,
 * which is resolved from Program.Container in a new lifetime scope for every call. The constructor
 * loads the stored key through the LicenceKey setter, so that key is validated at once. Validity
 * is carried by ErrorMessage: an empty or whitespace message means valid. AcceptCommand is enabled
 * for an empty key or a valid one. Accepting stores the key, shows a restart notice over the main
 * window, then raises OnCloseWindowRequest so the view can close itself.
 */
using System;
using System.Windows;

using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;

using GalaSoft.MvvmLight.Command;

using Autofac;

namespace Torroza.Controls.SettingsPanel.ViewModels
{
    public class InkasentMobile2LicenceViewModel : ValidateViewModelBase
    {
        private string _licenceKey;

        public string LicenceKey
        {
            get { return _licenceKey; }

            set
            {
                _licenceKey = value;
                // Validation runs before the LicenceKey notification, so ErrorMessage and
                // IsLicenceKeyValid are already current when bindings reread the key.
                OnLicenceKeyChanged();
                RaisePropertyChanged(nameof(LicenceKey));
            }
        }

        private void OnLicenceKeyChanged()
        {
            // A new lifetime scope is opened for each check and disposed right after it.
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IIm4LicenceService>();
                if (service.ValidateLicenceKey(LicenceKey))
                {
                    ErrorMessage = null;
                }
                else
                {
                    ErrorMessage = LanguageManager.Current.GetString("LicenceKeyIsNotValid", false);
                }
            }
            // The command's enabled state depends on the validity just computed, so it is
            // re-evaluated here.
            AcceptCommand.RaiseCanExecuteChanged();
        }

        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
                // IsLicenceKeyValid is derived from ErrorMessage, so its notification must go out
                // with this one.
                RaisePropertyChanged(nameof(IsLicenceKeyValid));
            }
        }

        public bool IsLicenceKeyValid { get { return string.IsNullOrWhiteSpace(ErrorMessage); } }

        private RelayCommand _acceptCommand;
        public RelayCommand AcceptCommand
        {
            // Created on first access and reused afterwards. The constructor's first LicenceKey
            // assignment already creates it, through OnLicenceKeyChanged.
            get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(OnAcceptCommandExecuted, CanExecuteAcceptCommand)); }
        }

        public event EventHandler OnCloseWindowRequest;

        public InkasentMobile2LicenceViewModel()
        {
            GetLicence();
        }

        private void GetLicence()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IIm4LicenceService>();
                LicenceKey = service.GetLicence();
            }
        }

        private bool CanExecuteAcceptCommand()
        {
            // Examples: a blank key gives true, which allows clearing the licence; a non-blank key
            // that failed validation gives false.
            return (string.IsNullOrWhiteSpace(LicenceKey) || (!string.IsNullOrWhiteSpace(LicenceKey) && IsLicenceKeyValid));
        }

        public void OnAcceptCommandExecuted()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                var service = scope.Resolve<IIm4LicenceService>();
                service.SetLicence(LicenceKey);
                // MessageBox.Show is modal, so the close request is raised only after the user
                // dismisses the notice.
                MessageBox.Show(System.Windows.Application.Current.MainWindow, LanguageManager.String("RestartApplicationAfterSetLicence"));
                InvokeOnCloseWindowRequest();
            }
        }

        protected virtual void InvokeOnCloseWindowRequest()
        {
            OnCloseWindowRequest?.Invoke(this, EventArgs.Empty);
        }

        public override void Cleanup()
        {
            // Dropping the subscribers releases the view's handlers before the base cleanup runs.
            OnCloseWindowRequest = null;
            base.Cleanup();
        }
    }
}
