using System;
using System.Windows;
using Torroza.Controls.Import.ViewModels;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Torroza.Models;

namespace Torroza.Controls.Import.Views
{
    /// <summary>
    /// The migration wizard over MigrationViewModel: its settings, the import tasks as they run, and
    /// their result, which Import hands to whoever listens to ImportCompleted.
    /// </summary>
    public partial class MigrationWindow : WindowBase.WindowBase
    {
        #region Properties

        internal MigrationViewModel ViewModel
        {
            get => (MigrationViewModel)DataContext;
            private set => DataContext = value;
        }

        #endregion

        #region Events

        public delegate void ImportCompletedEventHandler(object sender, IModelsSet modelsSet);

        /// <summary>
        /// Raised with the imported objects before the window closes, since closing disposes the
        /// import and its objects.
        /// </summary>
        public event ImportCompletedEventHandler ImportCompleted;

        #endregion

        #region Constructor

        public MigrationWindow(Model database, ImportTypes importType, string filePath)
        {
            InitializeComponent();

            ViewModel = new MigrationViewModel(database, importType, filePath);
            ViewModel.CancelCompleted += ViewModel_CancelCompleted;
        }

        #endregion

        #region Private Methods

        private void ViewModel_CancelCompleted(object sender, EventArgs e)
        {
            DialogResult = false;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            ViewModel.Cleanup();
        }

        #endregion

        #region UI events

        private void FinishButton_Click(object sender, RoutedEventArgs e)
        {
            ImportCompleted?.Invoke(this, ViewModel.GetResult());
            DialogResult = true;
        }

        /// <summary>
        /// A running import is cancelled first; the window closes once the worker reports it.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.IsBusy)
                ViewModel.CancelCommand.Execute(null);
            else
                DialogResult = false;
        }

        #endregion
    }
}
