/*
 * Holds the state of the AES key import dialog and decides when an import may run, switching
 * between a local file source and a web service source by AesSourceIndex. The view pushes Login,
 * Password and CvsFileInfo into it, and each setter re-runs validation or re-queries
 * ImportCommand, so the bound button enables and disables as input changes. Running the import
 * command does no import work here; it stamps _lastActualizationTry and raises
 * DownloadDataRequestExecuted or ImportDataRequestExecuted for a subscriber. The login and last
 * update date are read from settings in the constructor and written back only when
 * SaveDataToSettings is called.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;
using Torroza.Controls.Classes;
using Torroza.Controls.Mvvm;
using AT.Models.Devices;
using Torroza.Import.Aes;

namespace Torroza.Controls.AesKeysImport.ViewModels
{
    public class AesKeysImportViewModel : ValidateViewModelBase
    {
        #region Private fields

        /// <summary>
        /// Time of the most recent import request that reached a subscriber. SaveDataToSettings
        /// stores this value, not ActualizationDate, as the next update date; it stays the default
        /// DateTime if no request was raised.
        /// </summary>
        private DateTime _lastActualizationTry;
        /// <summary>
        /// Login as read from settings. If the typed login differs from it, or it was empty, the
        /// web request asks for data from a fixed early date instead of ActualizationDate.
        /// </summary>
        private String _initialLogin;
        private bool _isBusy;
        private string _password;
        private string _login;
        private int _progress;
        private DateTimeOffset _actualizationDate;
        private FileInfo _cvsFileInfo;
        private int _aesSourceIndex;

      
        private RelayCommand _cancelCommand;
        private RelayCommand _importCommand;

    

        #endregion

        #region Events

        public delegate void DownloadDataArgs(string userName, string password, DateTimeOffset actualizationDate);

        public delegate void ImportCsvDataArgs(string fileName);

        public delegate void StatusArgs(bool isLoading);

        public event StatusArgs CloseWindowRequest;

        public event DownloadDataArgs DownloadDataRequestExecuted;

        public event ImportCsvDataArgs ImportDataRequestExecuted;

        #endregion

        #region Properties

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged("IsBusy");
            }
        }


        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPasswordValidate();
                RaisePropertyChanged("Password");
            }
        }

        public string Login
        {
            get => _login;
            set
            {
                _login = value;
                OnLoginValidate();
                RaisePropertyChanged("Login");
            }
        }

        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged("Progress");
            }
        }

        public DateTimeOffset ActualizationDate
        {
            get => _actualizationDate;
            set
            {
                _actualizationDate = value;
                RaisePropertyChanged("ActualizationDate");
            }
        }

        public FileInfo CvsFileInfo
        {
            get => _cvsFileInfo;
            set
            {
                _cvsFileInfo = value;
                RaisePropertyChanged("CvsFileInfo");
                // CanImport in file mode depends on this file, so the command state is
                // re-evaluated after every assignment, including null.
                ImportCommand.RaiseCanExecuteChanged();
            }
        }

        public string Message => LanguageManager.Current.GetString("PleaseWait");

        public int AesSourceIndex
        {
            get => _aesSourceIndex;
            set
            {
                _aesSourceIndex = value;
                RaisePropertyChanged("AesSourceIndex");
                // Both mode flags are computed from this index and have no setters of their own,
                // so their change notices must be raised here, or bound visibility would not
                // follow the selection.
                RaisePropertyChanged("IsWebServiceImportMode");
                RaisePropertyChanged("IsFileImportMode");
                ImportCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsWebServiceImportMode
        {
            get { return AesSourceIndex == (int)ImportModes.Web; }
        }

        public bool IsFileImportMode
        {
            get { return AesSourceIndex == (int)ImportModes.File; }
        }


        public RelayCommand CancelCommand => _cancelCommand ?? ( _cancelCommand = new RelayCommand(OnCancelCommandExecuted));

        /// <summary>
        /// Created lazily on first access. The setters call ImportCommand.RaiseCanExecuteChanged,
        /// so the first setter that runs, including those in the constructor, builds the command.
        /// </summary>
        public RelayCommand ImportCommand => _importCommand ?? ( _importCommand = new RelayCommand(OnImportCommandExecuted,CanImport));

        #endregion

        #region Constructor

        public AesKeysImportViewModel()
        {
            // Set before LoadDataFromSettings so the date defaults to now when no stored date
            // exists.
            ActualizationDate = DateTime.Now;
            AesSourceIndex = (int)ImportModes.File;
            LoadDataFromSettings();
        }

        /// <summary>
        /// The values are compared with AesSourceIndex, so they line up with the item positions in
        /// the window's source combo box: 0 is file and 1 is web.
        /// </summary>
        private enum ImportModes
        {
            File = 0,
            Web= 1
        }

        #endregion

        #region Private methods

        private void LoadDataFromSettings()
        {
            // The stored value is turned into text with ToString. An empty result leaves Login and
            // _initialLogin unset, so Login stays null and no validation error is added yet.
            String login = SettingsManager.Current.GetSetting(Assets.Settings.Types.AesServiceLogin).ToString();
            if (!String.IsNullOrEmpty(login))
            {
                Login = login;
                _initialLogin = login;
            }
         
            String date = SettingsManager.Current.GetSetting(Assets.Settings.Types.AesServiceUpdateDate).ToString();
            if (!String.IsNullOrEmpty(date))
            {
                ActualizationDate = DateTime.Parse(date);
            }
          
        }

        /// <summary>
        /// Called by the window after a successful connection. It stores the current login and the
        /// time of the last import request; with an unchanged login, the next web request then
        /// passes that time as its start date.
        /// </summary>
        public void SaveDataToSettings()
        {
            SettingsManager.Current.SetSetting(Assets.Settings.Types.AesServiceLogin, Login);
            SettingsManager.Current.SetSetting(Assets.Settings.Types.AesServiceUpdateDate, _lastActualizationTry);
        }

        private void OnLoginValidate()
        {
            // The old error is cleared first so a field never keeps a stale message; it is added
            // again only while the value is null or empty.
            RemoveError("Login");
            if (string.IsNullOrEmpty(Login))
            {
                AddError("Login", LanguageManager.Current.GetString("ValidationErrorEmptyField"));
            }

            ImportCommand.RaiseCanExecuteChanged();
        }

        private void OnPasswordValidate()
        {
            RemoveError("Password");
            if (string.IsNullOrEmpty(Password))
            {
                AddError("Password", LanguageManager.Current.GetString("ValidationErrorEmptyField"));
            }

            ImportCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Web mode needs a non-blank login and password, where whitespace-only counts as blank.
        /// File mode needs a selected file that exists and is not empty. Any other index gives
        /// false.
        /// </summary>
        private bool CanImport()
        {
            if (IsWebServiceImportMode)
                return (!string.IsNullOrWhiteSpace(Login) && !string.IsNullOrWhiteSpace(Password));
            if (IsFileImportMode)
                return CvsFileInfo != null && CvsFileInfo.Exists && CvsFileInfo.Length > 0;

            return false;
        }

        #endregion

        #region Command executions

        private void OnCancelCommandExecuted()
        {
            CloseWindowRequest?.Invoke(false);
        }

        private void OnImportCommandExecuted()
        {
           if(IsWebServiceImportMode)
            {
                // Validate comes from the base class; a false result stops the request before
                // anything is stamped or raised.
                if (!Validate())
                    return;
                if (DownloadDataRequestExecuted != null)
                {
                    // The time is stamped only when a subscriber exists, so a request that nobody
                    // handles leaves the saved date unchanged.
                    _lastActualizationTry = DateTime.Now;
                    // A first-time or changed login asks for the full history. For example, with a
                    // stored login a and a typed login b the fixed early date is passed; with a
                    // typed a, ActualizationDate is passed.
                    DownloadDataRequestExecuted.Invoke(Login, Password,
                        string.IsNullOrEmpty(_initialLogin) || _initialLogin != Login
                            ? DateTime.Parse("1900-01-01")
                            : ActualizationDate);
                }
            }
           else if (IsFileImportMode)
            {
                if (ImportDataRequestExecuted != null)
                {
                    _lastActualizationTry = DateTime.Now;
                    // Only the full path is passed on; the subscriber opens and reads the file.
                    ImportDataRequestExecuted.Invoke(CvsFileInfo.FullName);
                }
            }
        }

        #endregion
    }
}
