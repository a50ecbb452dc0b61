/*
 * Exports a given set of reads from the current models set and reports the written file in the
 * bottom bar. The export runs only when the parameter is a non-empty IEnumerable<IViewRead>. Any
 * other parameter, including null or an empty sequence, produces a NoReadsToExport message
 * instead. The class also implements IExportCommand and forwards its RaiseCanExecuteChanged to the
 * base command.
 */
using Torroza.Assets.Languages;
using Torroza.Controls.Classes;
using Torroza.Database.Local.Views;
using Torroza.Files.Export;
using Torroza.Controls.ReadsPanels.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Torroza.ViewModels.Commands
{
    public class ExportPc2Command : MainMenuCommand, IExportCommand
    {
        #region Konstruktor

        public ExportPc2Command(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        #endregion Konstruktor

        #region Implementacja ICommand

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// An explicit interface member, reachable only through an IExportCommand reference.
        /// </summary>
        void IExportCommand.RaiseCanExecuteChanged()
        {
            base.RaiseCanExecuteChanged();
        }

        public override void Execute(object parameter)
        {
           // The reads-specific Export is built only when the parameter is an IViewRead sequence.
           var export = parameter is IEnumerable<IViewRead> ?
                new Export(ViewModel.CurrentModelsSet, parameter as IEnumerable<IViewRead>) :
                new Export(ViewModel.CurrentModelsSet);

            if((parameter is IEnumerable<IViewRead>) && (parameter as IEnumerable<IViewRead>).Any())
            {
                export.Run(OnExportCompleted);
            }
            else
            {
                MessageBox.Show(this.Owner, LanguageManager.Current.GetString("NoReadsToExport"), LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Information);                
            }
        }

        public void OnExportCompleted(string fileName)
        {
            // The localised completion text is formatted with the file name the export reports.
            ViewModel.ShowBottomBarMessage(
                string.Format(LanguageManager.String("ExportToFileCompleted"), fileName),
                new Uri("/Torroza.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
        }

        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            // Any view-model property change raises CanExecuteChanged.
            this.RaiseCanExecuteChanged();
        }

        #endregion Implementacja ICommand
    }
}
