/*
 * Code-behind for a dialog that imports AES keys either from a CSV file or through a distribution
 * system login. The view model raises download and import requests, and the window re-raises them
 * through its own events so that hosting code can do the work. That code then reports progress
 * through IsBusyChanged and ends a successful login through
 * SaveLoginDataAfterSuccessfullConnection. File picking, template saving and copying the login and
 * password into the view model happen in handlers here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Assets.Properties;
using Torroza.Controls.AesKeysImport.ViewModels;
using Torroza.Controls.WindowBase;
using Microsoft.Win32;

namespace Torroza.Controls.AesKeysImport.Views
{
    /// <summary>
    /// Interaction logic for AesKeysWindow.xaml
    /// </summary>
    public partial class AesKeysWindow : WindowBase.WindowBase
    {
        /// <summary>
        /// Typed access to the DataContext, so the view model is simply whatever object the
        /// DataContext holds.
        /// </summary>
        public AesKeysImportViewModel ViewModel
        {
            get { return (AesKeysImportViewModel) DataContext; }
            set { DataContext = value; }
        }

        public event AesKeysImportViewModel.DownloadDataArgs LoadDataRequestExecuted;

        public event AesKeysImportViewModel.ImportCsvDataArgs ImportDataRequestExecuted;

        public AesKeysWindow()
        {
            InitializeComponent();
            // Owning the main window keeps this dialog above it.
            Owner = Application.Current.MainWindow;
            Title = LanguageManager.String("AesKeysImport");
            ViewModel = new AesKeysImportViewModel();

            // These subscriptions attach to the instance assigned just above, so they must follow
            // that assignment.
            ViewModel.DownloadDataRequestExecuted += ViewModelDownloadDataRequestExecuted;
            ViewModel.ImportDataRequestExecuted += ViewModelImportDataRequestExecuted;
            ViewModel.CloseWindowRequest += ViewModel_CloseWindowRequest;

            // Source choices are localized strings in a fixed order, with the file option first.
            AesSourceComboBox.ItemsSource = new List<string>()
            {
                LanguageManager.Current.GetString("File"),
                LanguageManager.Current.GetString("AesDistributionSystem")
            };
            // The dialog starts with no file chosen.
            ViewModel.CvsFileInfo = null;
        }

        private void ViewModel_CloseWindowRequest(bool isLoading)
        {
            // Setting DialogResult closes a window shown with ShowDialog and returns true to its
            // caller. The isLoading argument is not used.
            DialogResult = true;
        }

        private void ViewModelDownloadDataRequestExecuted(string userName, string password, DateTimeOffset actualizationDate)
        {
            // The null check skips forwarding when no host code has subscribed.
            if (LoadDataRequestExecuted != null)
            {
                LoadDataRequestExecuted(userName, password, actualizationDate);
            }
        }

        private void ViewModelImportDataRequestExecuted(string filename)
        {
            if (ImportDataRequestExecuted != null)
            {
                ImportDataRequestExecuted(filename);
            }
        }

        /// <summary>
        /// Host code calls this to show or hide the busy overlay while a download or import runs.
        /// </summary>
        public void IsBusyChanged(bool isBusy)
        {
            BusyIndicator.IsBusy = isBusy;
        }

        public void SaveLoginDataAfterSuccessfullConnection()
        {
            // Saves the view model's login data to settings, then closes the dialog with a true
            // result.
            ViewModel.SaveDataToSettings();
            DialogResult = true;
        }

        private void DonwloadTemplate_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = LanguageManager.Current.GetString("AesFileImportFilter"),
                FileName = "AesKeysSampleFile",
                DefaultExt = ".cvs",
                AddExtension = true,
                OverwritePrompt = true,
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
            };

            // ShowDialog returns a nullable bool, and only an explicit true, meaning a name was
            // chosen, writes the file.
            var result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                // Writes the embedded sample bytes. An existing file is replaced only after the
                // overwrite prompt is confirmed.
                File.WriteAllBytes(saveFileDialog.FileName, Resources.AesKeysSampleFile);
            }
        }

        private void OpenCvsFileDialog(object sender, MouseButtonEventArgs e)
        {
            // Clearing first means a cancelled, missing or unreadable choice leaves no file
            // selected.
            ViewModel.CvsFileInfo = null;
            var openFileDialog = new OpenFileDialog
            {
                Filter = LanguageManager.Current.GetString("AesFileImportFilter"),
                Multiselect = false,
                DefaultExt = ".cvs"
            };
            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                if (!openFileDialog.CheckFileExists)
                {
                    MessageBox.Show(Owner, LanguageManager.Current.GetString("FileNotExists"), LanguageManager.Current.GetString("ImportError"),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                else
                {
                    // Only a file that can actually be opened is passed to the view model.
                    // Otherwise an error box is shown.
                    if (CheckIfCanAccessFile(openFileDialog))
                    {
                        ViewModel.CvsFileInfo = new FileInfo(openFileDialog.FileName);
                    }
                    else
                    {
                        MessageBox.Show(Owner, LanguageManager.Current.GetString("CannotAccessFile"), LanguageManager.Current.GetString("ImportError"),
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
        }

        private bool CheckIfCanAccessFile(OpenFileDialog dialog)
        {
            try
            {
                // OpenFile opens the chosen file read-only and it is closed at once, so this is
                // only a probe. For example, a file locked by another process throws here and
                // yields false.
                dialog.OpenFile().Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a dependency property and cannot be bound, so it is
            // copied into the view model on each change.
            ViewModel.Password = PasswordInput.Password;
        }

        private void LoginBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The login text is likewise pushed to the view model on every edit.
            ViewModel.Login = LoginBox.Text;
        }
    }
}
