/*
 * Extends the tree structure base with a database model. SetDatabase can clear the collection
 * first, then stores the model and reloads the nodes from it, reporting busy state through
 * BusyAgregator around each phase. Refresh repeats this with the current model. Selection changes
 * also call RaiseAllCanExecuteChanged, which derived classes implement.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Torroza.Assets.Logs;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;
using Torroza.Database.Local;
using System.Windows;
using Torroza.Assets.Languages;
using Torroza.Assets.Settings;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels
{
    public abstract class AddressStructureViewModelBase : TreeStructureBase, IBusyAgregatorTaskMessage
    {
        /// <summary>
        /// Called after every selection change, once the base handling has run.
        /// </summary>
        protected abstract void RaiseAllCanExecuteChanged();
        public bool ExternalSubmit { get; set; }

        #region Конструкторы и Dispose

        protected AddressStructureViewModelBase(bool? externalReloadCollectionHandled)
            : base(externalReloadCollectionHandled)
        {
        }

        protected override void OnSelectedChanged()
        {
            base.OnSelectedChanged();
            RaiseAllCanExecuteChanged();
        }

        protected override void Dispose(bool disposing)
        {            
            base.Dispose(disposing);
        }
        #endregion

        #region Данные

        public void Refresh()
        {            
            // Reuses the stored Database. When it is null, the collection is only cleared and
            // nothing is reloaded.
            SetDatabase(Database, true);
        }

        public Model Database { get; protected set; }

        /// <summary>
        /// Clearing happens before Database is replaced, so a null model with clearCollection true
        /// leaves an empty tree.
        /// </summary>
        public void SetDatabase(Model database, bool clearCollection)
        {
            if (clearCollection)
            {
                BusyAgregator.IsBusyChanged(this, true);
                CleanupCollection(true);
                BusyAgregator.IsBusyChanged(this, false);
            }

            Database = database;
            
            if (Database == null)
                return;

            // A failing reload is logged with the type and method name and shown as a localized
            // error box instead of being propagated. The finally block always clears the busy
            // flag.
            try
            {
                BusyAgregator.IsBusyChanged(this, true);
                ReloadCollection();
            }
            catch (Exception exp)
            {
                Log.Current.Write(string.Format("{0}; {1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), exp);
                MessageBox.Show(Application.Current.MainWindow, LanguageManager.String("ApplicationErrorOccured"), LanguageManager.Current.GetString("DatabaseReadError"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                BusyAgregator.IsBusyChanged(this, false);
            }            
        }

        #endregion
        public string Message { get; protected set; }

        private Dictionary<Enum, Decimal> _progressStatus;
        /// <summary>
        /// The setter always raises a ProgressStatus change, even when the same dictionary is
        /// assigned again.
        /// </summary>
        public Dictionary<Enum, Decimal> ProgressStatus
        {
            get
            {
                return _progressStatus;
            }
            set
            {
                _progressStatus = value;
                RaisePropertyChanged("ProgressStatus");
            }
        }
    }
}
