using PortableDevices;
using System;
using System.Linq;

namespace Torroza.Terminals.SonarMobile1
{
    /// <summary>
    /// Terminal SonarMobile1: a phone like the Android terminal's, whose routes file is read and written over MTP (or as a
    /// drive); before the file is written back the user plugs the phone in again, as the phone shows a file written over
    /// MTP only after that. It finds the phone as the Android terminal does; the routes file opens in its own database.
    /// </summary>
    public class Terminal : Android.Terminal
    {
        /// <summary>
        /// Asks the user to plug the phone in again before the routes file is written back; true once it is.
        /// </summary>
        readonly Func<bool> _reconnect;

        /// <summary>
        /// Тип терминала
        /// </summary>
        public override Types Type
        {
            get { return Types.SonarMobile1; }
        }

        /// <summary>
        /// Конструктор класса Terminal
        /// </summary>
        public Terminal(Func<bool> reconnect, bool searchOnStorageCard = false)
            : base(searchOnStorageCard)
        {
            _reconnect = reconnect;
        }

        /// <summary>
        /// Открывает скопированную с терминала базу данных
        /// </summary>
        protected override DatabaseBase OpenDatabase(string localDatabaseFileName)
        {
            return new TerminalDatabase(localDatabaseFileName);
        }

        /// <summary>
        /// На отключение базы ланных
        /// </summary>
        protected override void OnDisconnecting(DatabaseBase database)
        {
            TerminalDatabase terminalDatabase = database as TerminalDatabase;

            if (terminalDatabase == null)
                throw new ArgumentException("database should be TerminalDatabase class");

            if (this.mtpDevice != null && !terminalDatabase.ChangesRejected)
            {
                // The phone shows the written file only after it is plugged in again: without
                // that the file is not written.
                if (_reconnect != null && !_reconnect()) throw new CommunicationException(CommunicationErrorTypes.DeviceDisconnected);
                // Plugged in again, the phone's folder and file are looked up anew.
                var devices = new PortableDeviceCollection();
                devices.Refresh();
                if (!devices.Any(device =>
                {
                    try { device.Connect(); return findInkaPath(device); }
                    finally { device.Disconnect(); }
                }))
                    throw new CommunicationException(CommunicationErrorTypes.DeviceDisconnected);
            }

            OnDisconnecting(terminalDatabase, terminalDatabase.FilePath, terminalDatabase.ChangesRejected);
        }
    }
}
