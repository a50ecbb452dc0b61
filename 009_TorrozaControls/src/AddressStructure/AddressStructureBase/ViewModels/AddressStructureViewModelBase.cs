/*
 * An abstract tree view model that owns the database Model and rebuilds its nodes from it. It
 * reports busy state through BusyAgregator around clearing and reloading. When reading the
 * database fails, it logs the exception and shows an error dialog instead of letting the exception
 * escape. When the selection changes, derived classes are asked to refresh their command states.
 */
using System;
using Torroza.Assets.Settings;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Torroza.Assets.Logs;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Database.Local;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Torroza.Assets.Languages;
using System.Windows;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public abstract class AddressStructureViewModelBase : TreeStructureBase, IBusyAgregatorTaskMessage
    {
        #region Constructors

        protected AddressStructureViewModelBase(bool? externalReloadCollectionHandled) : base(externalReloadCollectionHandled)
        {
        }

        #endregion

        #region Methods

        public void Refresh()
        {
            // Re-reads the current Database, discarding the existing nodes first.
            SetDatabase(Database, true);
        }

        public void SetDatabase(Model database, bool clearCollection)
        {
            // Clearing has its own busy on/off pair, separate from the reload below.
            if (clearCollection)
            {
                BusyAgregator.IsBusyChanged(this, true);
                CleanupCollection(true);
                BusyAgregator.IsBusyChanged(this, false);
            }
            Database = database;
            // With a null model the method stops here, leaving the tree empty if it was just
            // cleared.
            if (Database == null) return;

            //Создаём новые ноды
            try
            {
                BusyAgregator.IsBusyChanged(this, true);
                // Exceptions from the reload are logged and shown in a message box, not rethrown;
                // the finally block always turns busy off again.
                ReloadCollection();
            }
            catch (Exception ex)
            {
                Log.Current.Write(
                    GetType().Name + "; " + MethodBase.GetCurrentMethod().Name,
                    ex);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("DatabaseReadError", false), MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                BusyAgregator.IsBusyChanged(this, false);
            }
        }

        protected override void OnSelectedChanged()
        {
            base.OnSelectedChanged();
            // Derived classes re-evaluate their command CanExecute after every selection change.
            RaiseAllCanExecuteChanged();
        }

        protected abstract void RaiseAllCanExecuteChanged();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion


        #region Public propertis

        public bool ExternalSubmit { get; set; }

        private Dictionary<Enum, decimal> _progressStatus;
        public bool InProgress { get; }
        public Model Database { get; protected set; }

        public string Message { get; protected set; }

        public Dictionary<Enum, decimal> ProgressStatus
        {
            get { return _progressStatus; }
            // Notifies bindings on every assignment, even when the same dictionary is assigned
            // again.
            set { _progressStatus = value; RaisePropertyChanged(); }
        }

        #endregion
    }
}
