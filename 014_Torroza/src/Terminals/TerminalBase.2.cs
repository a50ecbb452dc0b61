/*
 * Defines the lifecycle shared by terminals. Connect and Disconnect each run the subclass's
 * ConnectToDatabase or OnDisconnecting on a new thread, store the result in Database and any
 * exception in Error, then raise Connected or Disconnected through the dispatcher captured in the
 * constructor. IsConnected depends only on Database being non-null, so it changes only when a
 * background thread finishes; callers should wait for an event before calling Connect or
 * Disconnect again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using AT.Models.Reads;

namespace Torroza.Terminals
{
    /// <summary>
    /// Базовый класс для терминалов
    /// </summary>
    public abstract class TerminalBase : IDisposable
    {
        #region Terminal Events
        public delegate void TerminalConnectedHandler(TerminalBase terminal, DatabaseBase connectedDatabase);
        public delegate void TerminalEventHandler(TerminalBase terminal);
        public delegate void TerminalDatabaseLoadedHandler(TerminalBase terminal, bool isDatabaseLoaded);
        #endregion

        #region Private Variales
        private readonly Dispatcher _dispatcher; //диспетчер для запуска событий в главном потоке
        #endregion

        #region Abstract Members

        public abstract event TerminalEventHandler IsAvaibleChanged;
        public abstract bool IsAvaible { get; }

        public abstract Types Type { get; }

        public abstract List<AT.Models.Devices.Types> ServedDeviceTypes { get; }

        protected abstract void OnDisposing();
        protected abstract DatabaseBase ConnectToDatabase();
        protected abstract void OnDisconnecting(DatabaseBase database);
        
        #endregion

        public event TerminalConnectedHandler Connected;
        public event TerminalEventHandler Disconnected;

        #region Database Connection
        /// <summary>
        /// Returns at once; success or failure is reported later through Connected or Disconnected,
        /// and on failure Error holds the exception.
        /// </summary>
        public void Connect()
        {
            if (IsConnected) throw new Exception("Already connected. Disconnect first.");

            Thread connectThread = new Thread(OnConnecting);
            connectThread.Start();
        }

        private void OnConnecting()
        {
            try
            {
                // A null result counts as a failure and goes to the catch below, so Connected is
                // never raised without a Database.
                Database = ConnectToDatabase();
                if (Database == null) throw new Exception("No database connected");
                Error = null;

                // Dispatcher.Invoke runs OnConnected synchronously on the dispatcher thread and
                // rethrows its exceptions here. A throwing Connected handler therefore lands in
                // the catch, which disconnects because Database is already set.
                Invoke(OnConnected);
            }
            catch (Exception error)
            {
                Error = error;
                // Separates a failure after Database was assigned, which needs a real disconnect,
                // from one where no database exists.
                if(IsConnected)
                    Disconnect();
                else
                    Invoke(OnDisconnected);//no database was crreated, just say that we are disconnected
            }
        }

        private void OnConnected()
        {
            if (Database == null) throw new Exception("Database should be connected");

            if (Connected != null)
            {
                Connected(this, Database);
            }
        }

        public void Disconnect()
        {
            if (!IsConnected) throw new Exception("Already disconnected");

            // Failures in OnDisconnecting are recorded in Error but never stop the teardown:
            // Database is cleared and Disconnected is raised in every case.
            Thread disconnectThread = new Thread(
                () => {
                    try
                    {
                        OnDisconnecting(Database);
                    }
                    catch (Exception error)
                    {
                        Error = error;
                    }
                    finally {
                        Database = null;
                        Invoke(OnDisconnected);
                    }});
            
            disconnectThread.Start();
        }

        private void OnDisconnected()
        {
            if (IsConnected) throw new Exception("Database shouldbe disconnected");

            if (Disconnected != null)
            {
                Disconnected(this);
            }
        }
        #endregion

        /// <summary>
        /// The finalizer passes false, so it skips Disconnect but still clears the events and calls
        /// OnDisposing.
        /// </summary>
        ~TerminalBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Удаление объекта
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Disconnect only starts a thread, so the handlers cleared just below may already be
            // gone when that thread raises Disconnected.
            if (disposing && IsConnected)
            {
                Disconnect();
            }

            Connected = null;
            Disconnected = null;

            //для освобождения дополнительных ресурсов
            OnDisposing();
        }


        /// <summary>
        /// Запустить дейстие в главном потоке
        /// </summary>
        protected void Invoke(Action action)
        {
            if (_dispatcher != null)
                _dispatcher.Invoke(action);
        }

        protected TerminalBase()
        {
            // Captures the constructing thread's dispatcher, so every event raised through Invoke
            // runs on that thread. That thread must be processing its dispatcher queue for the
            // worker threads' Invoke calls to return.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public bool IsConnected
        {
            get { return Database != null; }
        }

        public DatabaseBase Database { get; private set; }

        public bool HasError
        {
            get { return Error != null; }
        }

        public Exception Error { get; private set; }
    }
}
