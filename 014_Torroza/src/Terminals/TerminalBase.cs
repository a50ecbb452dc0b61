/*
 * Models a handheld terminal's connection as one Database reference: a non-null Database means
 * connected. Derived classes open and close the database through ConnectToDatabase and
 * OnDisconnecting, while this class runs those steps off the caller's thread, keeps any failure in
 * Error and reports the result through Connected or Disconnected. Callers set the connection
 * parameter, call Connect and then wait for an event, because the call itself returns at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AT.Models.Devices;

namespace Torroza.Terminals
{
    /// <summary>
    /// Base for handheld terminals. Connect and Disconnect do their work on a new thread and raise
    /// Connected or Disconnected on the synchronization context of the thread that created the instance.
    /// </summary>
    public abstract class TerminalBase : IDisposable
    {
        /// <summary>
        /// Captured when the instance is created, so the creating thread decides where events run.
        /// With a UI context, that thread must keep processing messages, or the worker stays
        /// blocked inside Invoke.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current ?? new SynchronizationContext();

        public abstract event TerminalEventHandler IsAvaibleChanged;
	    public abstract bool IsAvaible { get; }

        public abstract Types Type { get; }

        public abstract List<AT.Models.Devices.Types> ServedDeviceTypes { get; }

        protected abstract void OnDisposing();

        protected abstract DatabaseBase ConnectToDatabase();

        protected abstract void OnDisconnecting(DatabaseBase database);

        protected string ConnectionParameter { get; private set; }

        public event TerminalConnectedHandler Connected;
        public event TerminalEventHandler Disconnected;

        /// <summary>
        /// True exactly while Database is non-null; the worker threads change it by assigning
        /// Database.
        /// </summary>
        public bool IsConnected => Database != null;

        public DatabaseBase Database { get; private set; }

        /// <summary>
        /// Error holds the last failure from connecting or disconnecting, and only a successful
        /// connect clears it.
        /// </summary>
        public bool HasError => Error != null;

        public Exception Error { get; private set; }

        /// <summary>
        /// The finalizer skips Disconnect but still clears the events and calls OnDisposing, so
        /// overrides of OnDisposing may run on the finalizer thread.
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
        /// When disposing with a live connection, Disconnect only starts its worker thread. The
        /// events are cleared and OnDisposing runs without waiting for it, so Disconnected
        /// subscribers may not hear of that disconnect.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (IsConnected)
                {
                    Disconnect();
                }
            }

            Connected = null;
            Disconnected = null;
            OnDisposing();
        }

        /// <summary>
        /// Send blocks the calling worker thread until the action has run on the creating thread's
        /// context (inline where that thread had none).
        /// </summary>
        protected void Invoke(Action action)
        {
            _context.Send(_ => action(), null);
        }

        /// <summary>
        /// Only stores the value, which derived classes read through ConnectionParameter; set it
        /// before Connect when ConnectToDatabase needs it.
        /// </summary>
        public void SetConnectionParameter(string parameter)
        {
            ConnectionParameter = parameter;
        }

        /// <summary>
        /// Throws on the caller's thread when already connected; otherwise returns at once, and the
        /// result arrives later as Connected or Disconnected.
        /// </summary>
        public void Connect()
        {
            if (IsConnected)
            {
                throw new ApplicationException("Already connected. Disconnect first.");
            }

            var thread = new Thread(OnConnecting);
            thread.Start();
        }

        /// <summary>
        /// Any exception reaches the catch block, including one from a Connected handler that Send
        /// passes back. If Database was already set, the terminal disconnects; otherwise
        /// Disconnected is raised. Example: when ConnectToDatabase returns null, the null check
        /// throws, Database stays null, and Disconnected fires with that exception in Error.
        /// </summary>
        private void OnConnecting()
        {
            try
            {
                Database = ConnectToDatabase();
                if (Database == null) throw new ApplicationException("No database connected");
                Error = null;

                Invoke(OnConnected);
            }
            catch (Exception e)
            {
                Error = e;
                if (IsConnected)
                {
                    Disconnect();
                }
                else
                {
                    Invoke(OnDisconnected);
                }
            }
        }

        private void OnConnected()
        {
            if (Database == null)
                throw new ApplicationException("Database should be connected");
            Connected?.Invoke(this, Database);
        }

        /// <summary>
        /// An error from OnDisconnecting is stored in Error, not rethrown. Database is cleared in
        /// the finally block either way, so the terminal counts as disconnected and Disconnected
        /// fires even after a failed close.
        /// </summary>
        public void Disconnect()
        {
            if (!IsConnected)
            {
                throw new ApplicationException("Already disconnected");
            }
            var thread = new Thread(() =>
            {
                try
                {
                    OnDisconnecting(Database);
                }
                catch (Exception e)
                {
                    Error = e;
                }
                finally
                {
                    // Cleared before the event is raised, because OnDisconnected throws if
                    // Database is still set.
                    Database = null;
                    Invoke(OnDisconnected);
                }
            });
            thread.Start();
        }

        private void OnDisconnected()
        {
            if (IsConnected)
                throw new ApplicationException("Database shouldbe disconnected");
            Disconnected?.Invoke(this);
        }


        public delegate void TerminalConnectedHandler(TerminalBase terminal, DatabaseBase connectedDatabase);
        public delegate void TerminalDatabaseLoadedHandler(TerminalBase terminal, bool isDatabaseLoaded);
        public delegate void TerminalEventHandler(TerminalBase terminal);
    }
}
