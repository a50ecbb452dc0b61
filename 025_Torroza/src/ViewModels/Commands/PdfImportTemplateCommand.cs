/*
 * Saves an embedded PDF resource to a path the user chooses and then opens it with the system's
 * default handler for that file type. The save dialog is filtered to PDF files and pre-filled with
 * a default name, and cancelling it does nothing. The last saved path is kept in a field, and
 * Dispose only clears the owner window reference.
 */
using Torroza.Assets.Languages;
using Torroza.Assets.Properties;
using Torroza.ViewModels;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace Torroza.ViewModels.Commands
{
    public class PdfImportTemplateCommand : ICommand , IDisposable
    {
        private Window _owner;
        private string _templatePath = null;
        /// <summary>
        /// This name is suggested in the save dialog, and the user can change it.
        /// </summary>
        private const string DefaultFileName = "FormatPlikuImportu.pdf";
        public PdfImportTemplateCommand(Window owner)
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
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = string.Format("{0} *.pdf|*.pdf", LanguageManager.Current.GetString("Files"));
            saveFileDialog.FileName = DefaultFileName;

            // The using block disposes the Windows Forms dialog once the write and the launch have
            // finished.
            using (var dlg = saveFileDialog)
            {
                // This is the Windows Forms DialogResult, so only an OK press continues.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        File.WriteAllBytes(dlg.FileName, Resources.FormatPlikuImportu);
                        _templatePath = dlg.FileName;
                        // I/O, access and launch failures, such as no PDF viewer,
                        // are reported below.
                        Process.Start(string.Format("{0}", _templatePath));
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is Win32Exception)
                    {
                        // Only I/O, access and launch errors are caught, and the exception's own
                        // message is shown in the box.
                        Xceed.Wpf.Toolkit.MessageBox.Show(System.Windows.Application.Current.MainWindow,ex.Message, LanguageManager.Current.GetString("Error"),
                                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }
            }
        }
        public void Dispose()
        {
            _owner = null;
        }
    }
}
