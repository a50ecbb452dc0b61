/*
 * Base for a terminal's route database. Derived classes supply route access and the save, reject
 * and dispose steps, and this class raises SaveChangesCompleted or RejectChangesCompleted after
 * each save or reject. Saving runs on the caller's thread, while rejecting runs on a new thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torroza.Models.Routes;

namespace Torroza.Terminals
{
    public abstract class DatabaseBase : IDisposable
    {
        public delegate void DatabaseEventHandler(DatabaseBase database);

        public event DatabaseEventHandler SaveChangesCompleted;
        public event DatabaseEventHandler RejectChangesCompleted;

        public abstract IEnumerable<IRoute> GetRoutes();

        public abstract void AddRoute(IRoute route);
        public abstract void DeleteRoute(IRoute route);
        public abstract void ClearReads(IRoute route);

        protected abstract void OnSaveChanges();

        /// <summary>
        /// Subscribers are dropped before OnDisposing runs, so a completion event raised afterwards
        /// reaches no one.
        /// </summary>
        public void Dispose()
        {
            SaveChangesCompleted = null;
            RejectChangesCompleted = null;
            OnDisposing();
        }

        private void Invoke(Action action)
        {
            action.Invoke();
        }

        public void SaveChanges()
        {
            // The save runs on the calling thread and the call blocks until it is done.
            Invoke(new Action(() =>
            {
                try
                { 
                    OnSaveChanges();
                }
                finally
                {
                    // Placed in the finally block so that subscribers hear of completion even when
                    // OnSaveChanges throws; that exception still reaches the caller afterwards.
                    Invoke(RaiseSaveChangesCompleted);
                }
            }));
        }

        private void RaiseSaveChangesCompleted()
        {
            SaveChangesCompleted?.Invoke(this);
        }

        /// <summary>
        /// Returns at once. RejectChangesCompleted is raised on the new worker thread, and an
        /// exception from OnRejectChanged skips the event and is not caught here.
        /// </summary>
        public void RejectChanges()
        {
            var thread = new Thread(() =>
            {
                OnRejectChanged();
                Invoke(RaiseRejectChangesCompleted);
            });
            thread.Start();
        }

        private void RaiseRejectChangesCompleted()
        {
            RejectChangesCompleted?.Invoke(this);
        }

        protected abstract void OnRejectChanged();

        protected abstract void OnDisposing();
    }
}
