/*
 * Exports reads of the current models set, taking a non-empty collection of reads as the
 * parameter. Any other parameter produces a message that there is nothing to export. A finished
 * export shows the file name in the bottom bar. IExportCommand lets other code raise
 * CanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Controls.Classes;
using Torroza.Database.Local.Views;
using Torroza.Files.Export;
using Torroza.Files.Export.Classes;

namespace Torroza.ViewModels.Commands
{
    public class ExportPc2Command : MainMenuCommand, IExportCommand
    {
        public ExportPc2Command(Window owner, MainWindowViewModel mainViewModel)
            : base(owner, mainViewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        void IExportCommand.RaiseCanExecuteChanged()
        {
            RaiseCanExecuteChanged();
        }

        public override void Execute(object parameter)
        {
            // A collection of reads builds a Billings export of those reads. Any other parameter
            // builds a plain export, which the check below never runs.
            var export = parameter is IEnumerable<IViewRead>
            ? new Export(ViewModel.CurrentModelsSet, parameter as IEnumerable<IViewRead>, null, Assets.Settings.PanelType.Billings)
            : new Export(ViewModel.CurrentModelsSet);

            // Any enumerates the collection once. An empty list, a null or any other parameter
            // type leads to the message instead.
            if (parameter is IEnumerable<IViewRead> && (parameter as IEnumerable<IViewRead>).Any())
            {
                export.Run(OnExportCompleted);
            }
            else
            {
                MessageBox.Show(Owner, LanguageManager.Current.GetString("NoReadsToExport"), LanguageManager.Current.GetString("Error"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        public void OnExportCompleted(string fileName)
        {
            ViewModel.ShowBottomBarMessage(string.Format(LanguageManager.String("ExportToFileCompleted"), fileName), new Uri("/Inkasent.Assets;component/Graphics/Toolbar/Save.png", UriKind.Relative));
        }

        protected override void OnViewModelPropertyChanged(string propertyName)
        {
            RaiseCanExecuteChanged();
        }
    }
}
