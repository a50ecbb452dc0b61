/*
 * Provides the view model for importing AES keys either from a CSV file or from a web service,
 * with AesSourceIndex choosing the mode. Login, password, file and mode setters all refresh
 * ImportCommand, whose CanImport checks the inputs for the current mode. Executing the import
 * stores the attempt time and raises DownloadDataRequestExecuted or ImportDataRequestExecuted, so
 * the actual work is done by subscribers. The login and last actualization date are read from
 * settings on construction, and SaveDataToSettings writes them back.
 */
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Files;
using Torroza.Assets.Languages;
using Torroza.Assets.Pop.UpWindow;
using Torroza.Assets.Settings;
using Torroza.Assets.Settings.Attributes;
using Torroza.Controls.Mvvm;
using System;
using System.IO;

namespace Torroza.Controls.AesKeysImport.ViewModels
{
    public class AesKeysImportViewModel : ValidateViewModelBase
    {
        #region Properties

        /// <summary>
        /// Time of the most recent import request. It is the value SaveDataToSettings stores, and
        /// it keeps the default DateTime if no import was started.
        /// </summary>
        private DateTime _lastActualizationTry;
        #region IsBusy property

        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }
        #endregion

        #region Password property
        /// <summary>
        /// Login loaded from settings. It decides whether a web download may reuse the stored
        /// actualization date.
        /// </summary>
        private string _initialLogin;

        private string _password;

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPasswordValidate();
                RaisePropertyChanged("Password");
            }
        }
        #endregion

        #region Login property

        private string _login;

        public string Login
        {
            get { return _login; }
            set
            {
                _login = value;
                OnLoginValidate();
                RaisePropertyChanged("Login");
            }
        }
        #endregion
        #region Progress property

        private int _progress;

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }
        #endregion

        #region ActualizationDate property

        private DateTimeOffset _actualizationDate;
        public DateTimeOffset ActualizationDate
        {
            get
            {
                return _actualizationDate;
            }
            set
            {
                _actualizationDate = value;
                RaisePropertyChanged("ActualizationDate");
            }
        }
        #endregion

        #region CvsFileInfo property

        private FileInfo _cvsFileInfo;

        public FileInfo CvsFileInfo
        {
            get
            {
                return _cvsFileInfo;
            }
            set
            {
                _cvsFileInfo = value;
                RaisePropertyChanged("CvsFileInfo");
                ImportCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Message property

        /// <summary>
        /// Always returns the localized "PleaseWait" text and never raises a change notification.
        /// </summary>
        public string Message
        {
            get { return LanguageManager.Current.GetString("PleaseWait"); }
        }
        #endregion

        #region AesSourceIndex property

        private int _aesSourceIndex;
        /// <summary>
        /// 0 - файл
        /// 1 -  web
        /// </summary>
        public int AesSourceIndex
        {
            get { return _aesSourceIndex; }
            set
            {
                _aesSourceIndex = value;
                RaisePropertyChanged("AesSourceIndex");
                RaisePropertyChanged("IsWebServiceImportMode");
                RaisePropertyChanged("IsFileImportMode");
                ImportCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region IsWebServiceImportMode property

        public bool IsWebServiceImportMode
        {
            get { return AesSourceIndex == (int)ImportModes.Web; }
        }
        #endregion

        #region IsFileImportMode property

        public bool IsFileImportMode
        {
            get { return AesSourceIndex == (int)ImportModes.File; }
        }
        #endregion

        #region CancelCommand relay command

        private RelayCommand _cancelCommand;

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return _cancelCommand
                    ?? (_cancelCommand = new RelayCommand(OnCancelCommandExecuted));
            }
        }
        #endregion

        #region ImportCommand relay command

        private RelayCommand _importCommand;
        public RelayCommand ImportCommand
        {
            get
            {
                return _importCommand
                    ?? (_importCommand = new RelayCommand(OnImportCommandExecuted, CanImport));
            }
        }

        /// <summary>
        /// Web mode needs a login and password that are not blank or whitespace. File mode needs a
        /// file that exists and is not empty. With no mode matched, import is disabled.
        /// </summary>
        private bool CanImport()
        {
            if (IsWebServiceImportMode)
            {
                return !string.IsNullOrWhiteSpace(Login) && !string.IsNullOrWhiteSpace(Password);
            }

            return IsFileImportMode && CvsFileInfo != null && CvsFileInfo.Exists && CvsFileInfo.Length > 0;
        }
        #endregion 
        #endregion

        /// <summary>
        /// Order matters: the mode setter already raises ImportCommand's CanExecuteChanged, which
        /// creates the command lazily. Loading settings then runs login validation through the
        /// Login setter.
        /// </summary>
        public AesKeysImportViewModel()
        {
            ActualizationDate = DateTime.Now;
            // LoadDataFromSettings may overwrite the current-time default set just above with the
            // stored date.
            AesSourceIndex = (int)ImportModes.File;
            LoadDataFromSettings();
        }

        private void LoadDataFromSettings()
        {
            var login = SettingsManager.Current.GetSetting(Types.UserName).ToString();

            if (!string.IsNullOrEmpty(login))
            {
                Login = login;
                _initialLogin = login;
            }

            // The stored date is parsed with the current culture's DateTime.Parse rules.
            var actDate = SettingsManager.Current.GetSetting(Types.AnswerActualizationDate).ToString();

            if (!String.IsNullOrEmpty(actDate))
            {
                ActualizationDate = DateTime.Parse(actDate);
            }
        }

        public void SaveDataToSettings()
        {
            SettingsManager.Current.SetSetting(Types.UserName, Login);

            SettingsManager.Current.SetSetting(Types.AnswerActualizationDate,
                _lastActualizationTry);
        }

        #region OnLoginValidated method
        private void OnLoginValidate()
        {
            RemoveError("Login");

            // An empty login is reported as a validation error, but a whitespace-only login passes
            // here and is still rejected by CanImport.
            if (string.IsNullOrEmpty(Login))
            {
                AddError("Login", LanguageManager.Current.GetString("ValidationErrorEmptyField"));
            }

            ImportCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region OnPasswordValidate method
        private void OnPasswordValidate()
        {
            RemoveError("Password");

            if (string.IsNullOrEmpty(Password))
            {
                AddError("Password", LanguageManager.Current.GetString("ValidationErrorEmptyField"));
            }

            ImportCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region OnCancelCommandExecuted method

        private void OnCancelCommandExecuted()
        {
            if (CloseWindowRequest != null)
            {
                CloseWindowRequest.Invoke(false);
            }
        }
        #endregion

        #region OnImportCommandExecuted method

        private void OnImportCommandExecuted()
        {
            if (IsWebServiceImportMode)
            {
                // Nothing happens unless the base validation passes and someone handles the
                // download.
                if (!Validate() || DownloadDataRequestExecuted == null)
                {
                    return;
                }

                _lastActualizationTry = DateTime.Now;

                // When there is no stored login, or the typed login differs (stored "user1", typed
                // "user2"), the date sent is 1900-01-01 instead of the stored ActualizationDate.
                DownloadDataRequestExecuted.Invoke(Login, Password,
                    string.IsNullOrEmpty(_initialLogin) || _initialLogin != Login ? DateTime.Parse("1900-01-01") : ActualizationDate);
                return;
            }

            if (IsFileImportMode)
            {
                if (ImportDataRequestExecuted == null)
                {
                    return;
                }

                _lastActualizationTry = DateTime.Now;

                // CanImport has already ensured that CvsFileInfo exists before this can run.
                ImportDataRequestExecuted.Invoke(CvsFileInfo.FullName);
            }
        }
        #endregion

        #region events

        public delegate void DownloadDataArgs(string userName, string password, DateTimeOffset actualizationDate);

        public event DownloadDataArgs DownloadDataRequestExecuted;

        public delegate void ImportCsvDataArgs(string fileName);

        public event ImportCsvDataArgs ImportDataRequestExecuted;
        #endregion

        /// <summary>
        /// These values match AesSourceIndex: 0 selects file import and 1 selects web import.
        /// </summary>
        private enum ImportModes
        {
            /// <summary>
            /// No mode selected.
            /// </summary>
            None = -1,
            /// <summary>
            /// Import file.
            /// </summary>
            File = 0,
            /// <summary>
            /// Import web
            /// </summary>
            Web = 1
        }

        public event StatusArgs CloseWindowRequest;
        public delegate void StatusArgs(bool isLoading);
    }
}
