/*
 * Code-behind for the AES key import dialog. It creates its own view model as DataContext,
 * forwards the view model's download and file-import requests outward through its own events, and
 * sets DialogResult to true when the view model asks it to close. The text box and password box
 * push their values into the view model on each change. The file picker sets CvsFileInfo only
 * after the chosen file has been opened successfully. An outside caller handles the forwarded
 * events, toggles the busy indicator through IsBusyChanged, and after a successful connection
 * calls SaveLoginDataAfterSuccessfullConnection to persist settings and close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Controls.AesKeysImport.ViewModels;
using Torroza.Controls.Classes;
using Torroza.Controls.WindowBase;
using Microsoft.Win32;
using AT.Models.Devices;
using Torroza.Import.Aes;

namespace Torroza.Controls.AesKeysImport.Views
{
    public partial class AesKeysWindow : WindowBase.WindowBase
    {
        #region Properties

        /// <summary>
        /// Backed by DataContext, so bindings and this property refer to the same object. The
        /// getter casts, so it throws if DataContext is set to another type.
        /// </summary>
        public AesKeysImportViewModel ViewModel
        {
            get => (AesKeysImportViewModel)DataContext;
            set => DataContext = value;
        }

        #endregion

        #region Events

        public event AesKeysImportViewModel.DownloadDataArgs LoadDataRequestExecuted;
        public event AesKeysImportViewModel.ImportCsvDataArgs ImportDataRequestExecuted;

        #endregion

        #region Constructor

        public AesKeysWindow()
        {
            InitializeComponent();
            // The message boxes in the file picker use this Owner as their parent.
            Owner = Application.Current.MainWindow;
            Title = LanguageManager.String("AesKeysImport");

            ViewModel = new AesKeysImportViewModel();
            ViewModel.DownloadDataRequestExecuted +=
                                                    ViewModelDownloadDataRequestExecuted;
            ViewModel.ImportDataRequestExecuted +=
                                                    ViewModelImportDataRequestExecuted;

            ViewModel.CloseWindowRequest += ViewModel_CloseWindowRequest;


            // The item order lines up with ImportModes in the view model: 0 is file and 1 is web.
            AesSourceComboBox.ItemsSource = new List<String>()
                                                                    {
                                                                        LanguageManager.Current.GetString("File"),
                                                                        LanguageManager.Current.GetString("AesDistributionSystem"),
                                                                    };

            // Assigning null raises the property notice and re-queries the import command, so the
            // button starts disabled in file mode.
            ViewModel.CvsFileInfo = null;
        }

     

        #endregion

        #region Private Methods

        /// <summary>
        /// Any close request sets DialogResult to true, whatever flag it carries, including the
        /// false sent by the cancel command.
        /// </summary>
        private void ViewModel_CloseWindowRequest(bool isLoading)
        {
            DialogResult = true;
        }
    

        /// <summary>
        /// Public hook for the caller that runs the import, used to show or hide the busy overlay.
        /// </summary>
        public void IsBusyChanged(bool isBusy)
        {
            BusyIndicator.IsBusy = isBusy;
        }

        public void SaveLoginDataAfterSuccessfullConnection()
        {
            ViewModel.SaveDataToSettings();
            DialogResult = true;
        }
        private void ViewModelDownloadDataRequestExecuted(string userName, string password, DateTimeOffset actualizationDate)
        {
            LoadDataRequestExecuted?.Invoke(userName, password, actualizationDate);
        }

        private void ViewModelImportDataRequestExecuted(String filename)
        {
            ImportDataRequestExecuted?.Invoke(filename);
        }

        #endregion

        #region UI events
        /// <summary>
        /// Writes an embedded sample file to the path the user picks, using the Pl resource when
        /// IsPlCulture is true and the En resource otherwise. An existing file is replaced after
        /// the overwrite prompt.
        /// </summary>
        private void DonwloadTemplate_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Filter = LanguageManager.Current.GetString("AesFileImportFilter"),
                FileName = "AesKeysSampleFile",
                DefaultExt = ".cvs",
                AddExtension = true,
                OverwritePrompt = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            };

            if (dialog.ShowDialog() == true)
            {
                byte[] resFile;
                if (LanguageManager.Current.IsPlCulture())
                    resFile = Assets.Properties.Resources.AesKeysSampleFilePl;
                else
                    resFile =Assets.Properties.Resources.AesKeysSampleFileEn;

                File.WriteAllBytes(dialog.FileName, resFile);
            }
        }

        private void OpenCvsFileDialog(object sender, MouseButtonEventArgs e)
        {
            // Cleared first so that a cancelled dialog or a failed access check leaves no file
            // selected and the import command disabled.
            ViewModel.CvsFileInfo = null;    
            
            OpenFileDialog dialog = new OpenFileDialog
            {
                Filter = LanguageManager.Current.GetString("AesFileImportFilter"),
                Multiselect = false,
                DefaultExt =  ".cvs"
            };

            if (dialog.ShowDialog() == true)
            {
                if (!dialog.CheckFileExists)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("FileNotExists"),
                        LanguageManager.Current.GetString("ImportError"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The file is opened and closed once to show it can be read, for example when
                // another program holds it open. Only after that is it handed to the view model.
                if (CheckIfCanAccessFile(dialog))
                    ViewModel.CvsFileInfo = new FileInfo(dialog.FileName);
                else
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("CannotAccessFile"),
                        LanguageManager.Current.GetString("ImportError"),
                        MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
        }

        /// <summary>
        /// Any exception from OpenFile counts as no access, and the stream is closed at once when
        /// it opens.
        /// </summary>
        private bool CheckIfCanAccessFile(OpenFileDialog dialog)
        {
            try
            {
                dialog.OpenFile().Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// PasswordBox.Password is not a dependency property and cannot be bound, so its value is
        /// copied on every change.
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password = PasswordInput.Password;
        }

        private void LoginBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.Login = LoginBox.Text;
        }

        #endregion
    }
}
