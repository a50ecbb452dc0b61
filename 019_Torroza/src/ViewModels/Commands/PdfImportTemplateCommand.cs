/*
 * Saves an embedded PDF describing the import file format to a location the user chooses, then
 * opens it with the system's default handler. Polish culture gets the Polish file name and
 * document; any other culture gets the English ones. The command is always enabled and ignores its
 * parameter.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Assets.Properties;
using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

#endregion

namespace Torroza.ViewModels.Commands
{
    public class PdfImportTemplateCommand : ICommand
    {      

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {            
            var defaultFileName = LanguageManager.Current.IsPlCulture() ? "FormatPlikuImportu.pdf" : "ImportFileFormat.pdf";

            // A WinForms SaveFileDialog is used, so its result is compared with DialogResult.OK,
            // and the using block disposes it.
            using (var saveFileDialog = new SaveFileDialog { Filter = LanguageManager.Current.GetString("Files") + " *.pdf|*.pdf", FileName = defaultFileName})
            {
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Culture is checked with the same test as the default file name, so the
                        // name and the content match.
                        byte[] file = LanguageManager.Current.IsPlCulture() ? Resources.FormatPlikuImportuPl : Resources.FormatPlikuImportuEn;
                                                                       
                        System.IO.File.WriteAllBytes(saveFileDialog.FileName, file);
                        // Process.Start with a file path opens it in the application associated
                        // with .pdf files.
                        System.Diagnostics.Process.Start(saveFileDialog.FileName ?? "");
                    }
                    catch (System.IO.IOException exceptionE)
                    {
                        // I/O, access and process-start exceptions are caught here and shown with their own message. Other
                        // exceptions leave Execute.
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, exceptionE.Message, LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    } 
                    catch (UnauthorizedAccessException exceptionE)
                    {
                        // Each handler shows the exception's own message in an Xceed toolkit
                        // message box over the main window.
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, exceptionE.Message, LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    catch (System.ComponentModel.Win32Exception exceptionE)
                    {
                        MessageBox.Show(System.Windows.Application.Current.MainWindow, exceptionE.Message, LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
        }
    }
}
