using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Torroza.Models.Routes;

namespace Torroza.Terminals
{
    /// <summary>
    /// Route store of a connected terminal. The owning TerminalBase creates it and hands it to
    /// Connected handlers.
    /// </summary>
    public abstract class DatabaseBase : IDisposable
    {
        #region Database Events
        public delegate void DatabaseEventHandler(DatabaseBase database);

        /// <summary>
        /// The saved changes have been made to the base
        /// </summary>
        public event DatabaseEventHandler SaveChangesCompleted;


        /// <summary>
        /// Changes to database objects have been rejected
        /// </summary>
        public event DatabaseEventHandler RejectChangesCompleted;

        #endregion

        #region Abstract Members

        protected abstract void OnDisposing();

        /// <summary>
        /// Get the routes from the terminals database
        /// </summary>
        public abstract IEnumerable<Models.Routes.IRoute> GetRoutes();

        /// <summary>
        /// Add a route to the terminal's database
        /// </summary>
        public abstract void AddRoute(Models.Routes.IRoute route);
        /// <summary>
        /// Delete a route from the terminal's database
        /// </summary>
        public abstract void DeleteRoute(Models.Routes.IRoute route);

        /// <summary>
        /// Clears the read statistics of a specific route in the database.(mobile)
        /// </summary>
        public abstract void ClearReads(Models.Routes.IRoute route);

        /// <summary>
        /// Save changes in the database
        /// </summary>
        protected abstract void OnSaveChanges();

        /// <summary>
        /// Reject changes of database
        /// </summary>
        protected abstract void OnRejectChanged();
        #endregion

        /// <summary>
        /// There is no finalizer here, so subclasses must be disposed explicitly to release their
        /// resources. Handlers are dropped before OnDisposing runs.
        /// </summary>
        public void Dispose()
        {
            SaveChangesCompleted = null;
            RejectChangesCompleted = null;

            OnDisposing();
        }

        #region RunInDispatcher

        /// <summary>
        /// Unlike TerminalBase.Invoke, this runs the action inline on whatever thread calls it.
        /// </summary>
        private void Invoke(Action action)
        {
            action();
        }
        #endregion

        

        /// <summary>
        /// Uses the dispatcher of the calling thread and blocks until the save has run.
        /// SaveChangesCompleted fires in finally, even if OnSaveChanges throws, and then the
        /// exception propagates to the caller.
        /// </summary>
        public void SaveChanges()
        {
            Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    OnSaveChanges();
                }
                finally
                {
                    Invoke(RaiseSaveChangesCompleted);
                }
            }));
        }


        private void RaiseSaveChangesCompleted()
        {
            if (SaveChangesCompleted != null)
                SaveChangesCompleted(this);
        }

        #region RejectChanges Implementation

        /// <summary>
        /// Runs on a new thread. RejectChangesCompleted is raised on that worker thread, and only
        /// if OnRejectChanged returns normally, so UI handlers must marshal themselves.
        /// </summary>
        public void RejectChanges()
        {
            System.Threading.Thread rejectChangesThread = new System.Threading.Thread(
                () =>
                {
                    OnRejectChanged();
                    Invoke(RaiseRejectChangesCompleted);
                });

            rejectChangesThread.Start();
        }

        private void RaiseRejectChangesCompleted()
        {
            if (RejectChangesCompleted != null)
                RejectChangesCompleted(this);
        }
        #endregion

    }
}
