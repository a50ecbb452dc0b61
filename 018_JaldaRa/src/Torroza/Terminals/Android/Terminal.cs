using AT.Models.Devices;
using Torroza.Assets.Logs;
using Torroza.Models.Routes;
using Torroza.Terminals.Android.Database;
using Torroza.Terminals.Android.Models;
using PortableDevices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Route = Torroza.Terminals.Android.Models.Route;
using DeviceTypes = AT.Models.Devices.Types;

namespace Torroza.Terminals.Android
{
    /// <summary>
    /// Terminal Android
    /// </summary>
    public class Terminal : TerminalBase
    {
        /// <summary>
        /// Устройство MTP
        /// </summary>
        protected PortableDevices.PortableDevice mtpDevice;

        /// <summary>
        /// Файл базы данных на устройстве MTP
        /// </summary>
        PortableDeviceFile mtpInkaRoutesFile;

        /// <summary>
        /// Папка с базой данной на Устройстве MTP
        /// </summary>
        PortableDeviceFolder mtpInkaRoutesFolder;

        /// <summary>
        /// Найденные устройства
        /// </summary>
        PortableDeviceCollection mtpDeviceCollection;

        /// <summary>
        /// Таймер для отслеживания наличия терминала
        /// </summary>
        System.Timers.Timer timerDevice;

        /// <summary>
        /// Флаг работы таймера
        /// </summary>
        bool timerDeviceWorking;

        /// <summary>
        /// MSD Устройство
        /// </summary>
        DriveInfo msdDevice;

        /// <summary>
        /// Файл базы данной на устройстве MSD
        /// </summary>
        string msdInkaRoutesFile;

        private bool _isAvailable;
        /// <summary>
        /// Проверяет наличие терминала
        /// </summary>
        public override bool IsAvaible
        {
            get { return this._isAvailable; }
        }

        readonly bool _searchOnStorageCard;

        /// <summary>
        /// Терминал готов к работе
        /// </summary>
        public override event TerminalBase.TerminalEventHandler IsAvaibleChanged;

        /// <summary>
        /// Тип терминала
        /// </summary>
        public override Types Type
        {
            get { return Types.Android; }
        }

        /// <summary>
        /// База данных терминала
        /// </summary>
        protected TerminalDatabase Database
        {
            get { return base.Database as TerminalDatabase; }
        }
       

        /// <summary>
        /// Конструктор класса Terminal
        /// </summary>
        public Terminal(bool searchOnStorageCard=false)
            : base()
        {
            try
            {
                // Инициализация значений
                this.mtpDevice = null;
                this.mtpInkaRoutesFile = null;
                this.mtpDeviceCollection = new PortableDeviceCollection();
                this.msdDevice = null;
                this.msdInkaRoutesFile = null;
                this._isAvailable = false;

                // Создание таймера
                this.timerDevice = new System.Timers.Timer();
                this.timerDevice.Interval = 1000;
                this.timerDevice.AutoReset = true;
                this.timerDevice.Elapsed += timerDeviceEvent;
                this.timerDevice.Start();
            }
            catch (Exception)
            {
                throw new CommunicationException(CommunicationErrorTypes.DeviceDisconnected);
            }
            _searchOnStorageCard = searchOnStorageCard;
        }

        /// <summary>
        /// Освобождаем ресурсы
        /// </summary>
        protected override void OnDisposing()
        {
            if (this.timerDevice != null) this.timerDevice.Stop();
            this.timerDevice = null;
            if (this.mtpDevice != null) this.mtpDevice.Disconnect();
            this.mtpDevice = null;
            this.msdDevice = null;
            this.IsAvaibleChanged = null;
        }

        /// <summary>
        /// Событие готовности терминала к работе
        /// </summary>
        void RaiseIsAvaibleChanged()
        {
            // The event is raised through Invoke because the detection runs on a timer thread.
            this.Invoke(() =>
            {
                if (this.IsAvaibleChanged != null) this.IsAvaibleChanged(this);
            });
        }

        /// <summary>
        /// Генерирует имя локальной базы данных в временной папке
        /// </summary>
        /// <returns></returns>
        string GenerateLocalDatabaseName()
        {
            // The local copy always has the same name, "routes.sqlite" under the user's
            // ApplicationData folder, so only one terminal database can be open at a time and a
            // new download overwrites the previous copy.
            return String.Format("{0}\\{1}.sqlite", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "routes");
        }

        /// <summary>
        /// Подключает базу данных с MTP устройства
        /// </summary>
        DatabaseBase ConnectToDatabaseMTP()
        {
            try
            {
                // Подключаемся к устройству
                this.mtpDevice.Connect();

                // Получаем имя локальной базы данных в временной папке терминала
                string localDatabaseFileName = GenerateLocalDatabaseName();

                // Called again on each connect to refresh the file and folder handles; its result
                // is ignored, so a missing database leaves the previous handles in place.
                findInkaPath(this.mtpDevice);

                // Копируем базу данных с терминала во временную папку
                this.mtpDevice.DownloadFile(this.mtpInkaRoutesFile, localDatabaseFileName);

                // Подключаем локальную базу данных
                return OpenDatabase(localDatabaseFileName);
            }
            catch (TerminalException)
            {
                throw;
            }
            catch (Exception e)
            {
                // A failed download marks the terminal unavailable, so the timer goes back to
                // scanning for it.
                if (this._isAvailable)
                {
                    this._isAvailable = false;
                    this.RaiseIsAvaibleChanged();
                }
                throw new CommunicationException(CommunicationErrorTypes.DatabaseReadError, e);
            }
            finally { if (this.mtpDevice != null && this.mtpDevice.isConnected()) { this.mtpDevice.Disconnect(); } }
        }

        /// <summary>
        /// Подключает базу данных с MSD устройства
        /// </summary>
        DatabaseBase ConnectToDatabaseMSD()
        {
            try
            {
                // Определяем имя локальной базы данных в временной папке
                string localDatabaseFileName = GenerateLocalDatabaseName();

                // Копируем базу данных с терминала во временную папку
                File.Copy(this.msdInkaRoutesFile, localDatabaseFileName, true);

                // Подключаем базу данных от туда
                return OpenDatabase(localDatabaseFileName);
            }
            catch (TerminalException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Clearing the drive here means the next tick scans again instead of only watching
                // this drive.
                this.msdDevice = null;
                if (this._isAvailable)
                {
                    this._isAvailable = false;
                    this.RaiseIsAvaibleChanged();
                }
                throw new CommunicationException(CommunicationErrorTypes.DatabaseReadError, e);
            }
        }

        /// <summary>
        /// Открывает скопированную с терминала базу данных
        /// </summary>
        protected virtual DatabaseBase OpenDatabase(string localDatabaseFileName)
        {
            return new TerminalDatabase(localDatabaseFileName);
        }

        /// <summary>
        /// Подключает локальную базу данных
        /// </summary>
        protected override DatabaseBase ConnectToDatabase()
        {
            // MTP is checked first, in the same order the timer uses for detection.
            if (this.mtpDevice != null) return ConnectToDatabaseMTP();
            if (this.msdDevice != null) return ConnectToDatabaseMSD();
            throw new CommunicationException(CommunicationErrorTypes.DatabaseReadError, null);
        }

        /// <summary>
        /// Удаляет 
        /// </summary>
        /// <param name="fileName"></param>
        void DeleteFile(string fileName)
        {
            if (!String.IsNullOrEmpty(fileName))
            {
                if (File.Exists(fileName)) File.Delete(fileName);
            }
        }

        /// <summary>
        /// На отключение базы ланных с MTP устройства
        /// </summary>
        void OnDisconnectingMTP(DatabaseBase database, string filePath, bool changesRejected)
        {
            try
            {
                // Если были внесены какие-либо изменения в базу данных
                if (!changesRejected)
                {
                    // The old file is deleted before the new one is sent, so if the upload fails
                    // the device is left with no database until it is written again.
                    this.mtpDevice.Connect();
                    // Удаляем со устройства данные
                    this.mtpDevice.DeleteFile(this.mtpInkaRoutesFile);

                    // Загружаем на устройство сохраненные данные
                    this.mtpDevice.TransferContentToDevice(filePath, this.mtpInkaRoutesFolder.Id);
                }

                // Освобождаем ресурсы
                DisposeDatabase(database, filePath);
            }
            finally
            {
                this.mtpDevice.Disconnect();
            }
        }

        /// <summary>
        /// На отключение базы ланных с MSD устройства
        /// </summary>
        void OnDisconnectingMSD(DatabaseBase database, string filePath, bool changesRejected)
        {
            // Any failure while copying back or disposing is passed on to the caller.
            try
            {
                if (!changesRejected)
                {                    
                    File.Copy(filePath, this.msdInkaRoutesFile, true);
                }
                DisposeDatabase(database, filePath);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// На отключение базы ланных
        /// </summary>
        protected override void OnDisconnecting(DatabaseBase database)
        {
            // обрабочтик на отключение базы данных
            TerminalDatabase terminalDatabase = database as TerminalDatabase;

            if (terminalDatabase == null)
                throw new ArgumentException("database should be TerminalDatabase class");

            OnDisconnecting(terminalDatabase, terminalDatabase.FilePath, terminalDatabase.ChangesRejected);
        }

        /// <summary>
        /// Записывает базу данных (её локальный файл) обратно на устройство, если изменения не отклонены, и удаляет её
        /// </summary>
        protected void OnDisconnecting(DatabaseBase database, string filePath, bool changesRejected)
        {
            if (this.mtpDevice != null) OnDisconnectingMTP(database, filePath, changesRejected);
            else if (this.msdDevice != null) OnDisconnectingMSD(database, filePath, changesRejected);
        }

        /// <summary>
        /// The database is disposed before its file is deleted, because the open connection would
        /// otherwise keep the file locked.
        /// </summary>
        void DisposeDatabase(DatabaseBase database, string filePath)
        {
            database.Dispose();
            DeleteFile(filePath);
        }

        /// <summary>
        /// Searches only the first level of folders on the device for an "inkaSOID" folder holding
        /// "routes.sqlite". On a match it overwrites mtpDevice, the file and the folder as a side
        /// effect, which is why ConnectToDatabaseMTP calls it again to get current object handles.
        /// </summary>
        protected bool findInkaPath(PortableDevice device)
        {
            // Пробегаемся по данным в устройстве
            foreach (PortableDeviceFolder folder in device.GetContents().Files.Where(e => e is PortableDeviceFolder).Cast<PortableDeviceFolder>())
            {
                // Если папка не ругается на доступ и в ней что-то есть
                if (folder.Files.Count != 0)
                {
                    // Ищем папку с прогой
                    if (folder.Files.Where(r => r.Name.Equals("inkaSOID") && r is PortableDeviceFolder).FirstOrDefault() is PortableDeviceFolder inkaFolder)
                    {
                        // У этой папкий ищем базу
                        var databaseFile = inkaFolder.Files.Where(f => f.Name.Equals("routes.sqlite")).FirstOrDefault();
                        if (databaseFile != null)
                        {
                            // Запоминаем, что терминал в наличии
                            mtpDevice = device;
                            mtpInkaRoutesFile = (PortableDeviceFile)databaseFile;
                            mtpInkaRoutesFolder = inkaFolder;

                            return true;
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Событие отслеживающее появление терминала
        /// </summary>
        void timerDeviceEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The timer has AutoReset on and a pass can take longer than the 1000 ms interval, so
            // this flag drops a tick while the previous pass is still running instead of letting
            // two passes scan devices at once.
            if (timerDeviceWorking) return;

            timerDeviceWorking = true;
            try
            {

            // While no terminal is known, each tick scans MTP devices first and then drives; once
            // one is found, ticks only check that the same device is still present.
            if (!this._isAvailable) // если в данный момент терминал не видно, то проверяем его наличие
            {
                #region MTP устройства

                // Запрашиваем сечас подключенные устройства
                this.mtpDeviceCollection.Refresh();

                // Проверяем на наличие устройства
                foreach (PortableDevice device in mtpDeviceCollection)
                {
                    try
                    {
                        device.Connect();

                        // Проверяем, если это MTP устройство
                        if (device.Protocol.Substring(0, 3) == "MTP")
                        {
                            // On success findInkaPath has already stored the device, file and
                            // folder, so the loop stops at the first device that holds the
                            // database.
                            if (findInkaPath(device))
                            {
                                this._isAvailable = true;
                                RaiseIsAvaibleChanged();
                                break;
                            }
                        }
                    }
                    catch (Exception) { continue; }
                    finally
                    {
                        // Runs after break as well, so every device probed here is left
                        // disconnected; transfers reconnect on demand.
                        device.Disconnect();
                    }
                }
                #endregion
                #region MSD устройства
                // Drives are checked only when no MTP device held the database, so an MTP terminal
                // wins if both are attached.
                if (!_isAvailable)
                {
                    // Проверяем на MSD устройства
                    foreach (DriveInfo driveInfo in DriveInfo.GetDrives())
                    {
                        // Если устройство готово к работе и в нем есть необходимый файл
                        if (driveInfo.IsReady && File.Exists(driveInfo.Name + "inkaSOID\\routes.sqlite"))
                        {
                            // Запоминаем, что терминал в наличии
                            msdDevice = driveInfo;
                            msdInkaRoutesFile = driveInfo.Name + "inkaSOID\\routes.sqlite";
                            _isAvailable = true;
                            RaiseIsAvaibleChanged();
                            break;
                        }
                    }
                }
                #endregion

            }
            else
            {
                if (this.mtpDevice != null)
                {
                    bool finded = false;

                    // Запрашиваем сейчас подключенные устройства
                    this.mtpDeviceCollection.Refresh();

                    // Проверяем есть ли устройство в подключенных устройствах
                    foreach (PortableDevice device in mtpDeviceCollection)
                    {
                        try
                        {
                            // Presence is judged by DeviceId alone, so the device does not need to
                            // be connected; a device that throws on this check counts as absent.
                            if (device.DeviceId == this.mtpDevice.DeviceId)
                            {
                                finded = true;
                                break;
                            }
                        }
                        catch (Exception) { }
                    }

                    // Если не найдели устройство, то удаляем его информацию
                    if (!finded)
                    {
                        // Only mtpDevice is cleared; the stored file and folder stay until the
                        // next successful findInkaPath overwrites them.
                        mtpDevice = null;
                        _isAvailable = false;
                        RaiseIsAvaibleChanged();
                    }
                }
                else if (msdDevice != null)
                {
                    //Если MSD устройство, Проверяем, что его видно
                    if (!this.msdDevice.IsReady)
                    {
                        msdDevice = null;
                        _isAvailable = false;
                        RaiseIsAvaibleChanged();
                    }
                }
            }

            }
            finally
            {
                timerDeviceWorking = false;
            }
        }

        public override List<AT.Models.Devices.Types> ServedDeviceTypes //Переопределяем обслуживаемые типы устройств
        {
            get
            {
                // The same device types as the Windows Mobile terminal, which runs the same reading program.
                return new List<DeviceTypes>() {
                    (DeviceTypes)1, (DeviceTypes)4, (DeviceTypes)7, (DeviceTypes)8, (DeviceTypes)9,
                    (DeviceTypes)10, (DeviceTypes)11, (DeviceTypes)38, (DeviceTypes)135, (DeviceTypes)12,
                    (DeviceTypes)107, (DeviceTypes)44, (DeviceTypes)45, (DeviceTypes)125, (DeviceTypes)137,
                    (DeviceTypes)14, (DeviceTypes)138, (DeviceTypes)15, (DeviceTypes)16, (DeviceTypes)17,
                    (DeviceTypes)18, (DeviceTypes)19, (DeviceTypes)20, (DeviceTypes)260, (DeviceTypes)21,
                    (DeviceTypes)37, (DeviceTypes)26, (DeviceTypes)27, (DeviceTypes)28, (DeviceTypes)24,
                    (DeviceTypes)23, (DeviceTypes)25, (DeviceTypes)13, (DeviceTypes)39, (DeviceTypes)40,
                    (DeviceTypes)41, (DeviceTypes)42, (DeviceTypes)109
                };
            }
        }
    }
}
