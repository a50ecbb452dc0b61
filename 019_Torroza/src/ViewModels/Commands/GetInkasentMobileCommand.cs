/*
 * A menu command that writes the installer bytes kept in the assets' resources to a file the user
 * picks in a save dialog, and shows file errors in a message box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Torroza.Assets.Languages;
using MessageBox = System.Windows.MessageBox;

namespace Torroza.ViewModels.Commands
{
    /// <summary>
    /// Saves the handheld program's installer, kept in the assets' resources, to a file the user chooses.
    /// </summary>
    public class GetInkasentMobileCommand : ICommand
    {
        private const string FilePath = "InkasentMobile.CAB";

        public bool CanExecute(object parameter)
        {
            // The command can always run, so CanExecuteChanged is never raised.
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                // The filter reads "<localized Files> *.cab|*.cab": the part before the bar is
                // shown, and the part after it limits the listing to .cab files.
                saveFileDialog.Filter = LanguageManager.Current.GetString("Files") + " *.cab|*.cab";
                saveFileDialog.FileName = FilePath;
                // Cancelling or closing the dialog writes nothing.
                if (saveFileDialog.ShowDialog() != DialogResult.OK) return;
                try
                {
                    // An existing file is overwritten. Only I/O and access errors are caught and
                    // shown, in a box owned by the main window; any other exception leaves
                    // Execute.
                    File.WriteAllBytes(saveFileDialog.FileName, Torroza.Assets.Properties.Resources.InkasentMobile);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    MessageBox.Show(System.Windows.Application.Current.MainWindow, e.Message,
                        LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
