/*
 * Writes a CSV import template to a file the user picks and opens that file through the shell. The
 * template text comes from resources. A Polish UI culture selects the Polish variant and any other
 * culture the English one. The MapAccessGranted flag of ISonarServerService selects the variant
 * with geolocation columns. MessageBox here is the Xceed toolkit one.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Application = System.Windows.Application;

using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

using Autofac;
using Torroza.Assets.Languages;
using Torroza.Assets.Properties;
using Torroza.Models;
using Torroza.Models.Models.SonarServer;

namespace Torroza.ViewModels.Commands
{
    public class CsvImportTemplateCommand : ICommand
    {
        /// <summary>
        /// Default file name offered in the save dialog.
        /// </summary>
        private const string FilePath = "importTemplateFromCsv.csv";

        public CsvImportTemplateCommand()
        {
        }

        #region Implementacja ICommand

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The using block disposes the Windows Forms dialog after use.
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = LanguageManager.Current.GetString("Files") + " *.csv|*.csv";

                saveFileDialog.FileName = FilePath;
                DialogResult result = saveFileDialog.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        // The service is resolved from a lifetime scope of the Autofac container,
                        // and the scope is released when the block ends.
                        using (var scope = Torroza.Models.Program.Container.BeginLifetimeScope())
                        {
                            var mapAccessGranted = scope.Resolve<ISonarServerService>().MapAccessGranted;

                            string fileContent;
                            if (LanguageManager.Current.IsPlCulture())
                                fileContent = mapAccessGranted
                                    ? Torroza.Assets.Properties.Resources.importTemplateFromCsvWithGeoLocationsPl
                                    : Torroza.Assets.Properties.Resources.importTemplateFromCsvPl;
                            else
                                fileContent = mapAccessGranted
                                    ? Torroza.Assets.Properties.Resources.importTemplateFromCsvWithGeoLocationsEn
                                    : Torroza.Assets.Properties.Resources.importTemplateFromCsvEn;

                            // The text is encoded as Windows-1250 before writing. The saved file
                            // is then opened with the program associated with its extension.
                            File.WriteAllBytes(saveFileDialog.FileName, GetBytes(fileContent));
                            System.Diagnostics.Process.Start(saveFileDialog.FileName);
                        }
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException
                        || e is System.ComponentModel.Win32Exception)
                    {
                        // Only I/O, access and Win32 errors, such as Process.Start failing to open
                        // the file, are shown to the user; any other exception leaves Execute.
                        MessageBox.Show(Application.Current.MainWindow, e.Message,
                            LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        byte[] GetBytes(string value)
        {
            return System.Text.Encoding.GetEncoding("Windows-1250").GetBytes(value);
        }

        #endregion
    }
}
