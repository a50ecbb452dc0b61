/*
 * Saves the CSV import template held in the application resources to a file the user picks, then
 * opens the saved file with the program associated with it. The text is encoded with code page
 * 1250. I/O, access and process-start errors are shown in a message box over the main window.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Assets.Properties;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

namespace Torroza.ViewModels.Commands
{
    public class CsvImportTemplateCommand : ICommand, IDisposable
    {
        private Window _owner;
        private string _templatePath;

        private const string FilePath = "importTemplateFromCsv.csv";

        public CsvImportTemplateCommand(Window owner)
        {
            _owner = owner;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The filter label comes from the language resources, and the dialog is disposed when
            // the using block ends.
            using (var saveFileDialog = new SaveFileDialog { Filter = string.Format("{0} *.csv|*.csv", LanguageManager.Current.GetString("Files")), FileName = FilePath })
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        File.WriteAllBytes(saveFileDialog.FileName, GetBytes(Resources.importTemplateFromCsv));
                        _templatePath = saveFileDialog.FileName;
                        // Process.Start on a file path opens it with the associated program and
                        // throws Win32Exception when that fails, for example when no program is
                        // associated.
                        Process.Start(string.Format("{0}", _templatePath));
                    }
                    catch (IOException ioException)
                    {
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, ioException.Message,
                            LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (UnauthorizedAccessException accessException)
                    {
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, accessException.Message,
                            LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (Win32Exception win32Exception)
                    {
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, win32Exception.Message,
                            LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
        }

        private byte[] GetBytes(string value)
        {
            // Reserves two bytes per character, then trims the array to the count the encoder
            // wrote. For example, 10 characters reserve 20 bytes and end as 10.
            byte[] bts = new byte[value.Length*2];
            int count = Encoding.GetEncoding(1250).GetBytes(value, 0, value.Length, bts, 0);
            Array.Resize(ref bts, count);
            return bts;
        }

        public void Dispose()
        {
            _owner = null;
        }
    }
}
