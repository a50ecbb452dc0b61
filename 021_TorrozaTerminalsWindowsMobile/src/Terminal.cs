/*
 * Connects to a Windows Mobile device over ActiveSync through OpenNETCF RAPI and works on a local
 * copy of the device's database file. ConnectToDatabase pulls the device file into a uniquely
 * named local file and opens it as a TerminalDatabase. OnDisconnecting pushes that copy back
 * unless changes were rejected, then disposes it and removes the local file. The RAPI connection
 * stays open only for each copy, and a finally block closes it each time. ActiveSync connect and
 * disconnect notifications are forwarded as IsAvaibleChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torroza.Assets.Languages;
using OpenNETCF.Desktop.Communication;
using DeviceTypes = AT.Models.Devices.Types;

namespace Torroza.Terminals.WindowsMobile {
    public class Terminal : TerminalBase {
        private readonly RAPI _rapi;
        private readonly bool _searchOnStorageCard;

        /// <summary>
        /// Any failure while creating RAPI is replaced with a localized message, and the original
        /// exception is dropped. A RAPI without an ActiveSync object is also rejected before any
        /// events are hooked.
        /// </summary>
        public Terminal(bool searchOnStorageCard = false) {
            try {
                _rapi = new RAPI();
            } catch (Exception) {
                if (_rapi != null) {
                    _rapi.Dispose();
                }
                throw new Exception(LanguageManager.Current.GetString("ActiveSyncNotInstalled"));
            }
            
            _searchOnStorageCard = searchOnStorageCard;
            if (_rapi.ActiveSync == null) {
                throw new NullReferenceException("Active sync not installed");
            }
            // Connect and disconnect both go to the same raiser, so handlers receive no state and
            // must read IsAvaible to tell which one happened.
            _rapi.ActiveSync.Active += RaiseIsAvaibleChanged;
            _rapi.ActiveSync.Disconnect += RaiseIsAvaibleChanged;
        }

        public override bool IsAvaible { get { return _rapi.DevicePresent; } }

        public override event TerminalEventHandler IsAvaibleChanged;

        protected override void OnDisposing() {
            _rapi.Dispose();
            IsAvaibleChanged = null;
        }

        /// <summary>
        /// The null check runs inside the delegate handed to the inherited Invoke, so a handler
        /// that OnDisposing cleared in the meantime is skipped.
        /// </summary>
        private void RaiseIsAvaibleChanged() {
            Invoke(new Action(
                () => {
                    if (IsAvaibleChanged == null) {
                        return;
                    }
                    IsAvaibleChanged(this); 
                })
            );
        }

        public override Types Type { get { return Types.WindowsMobile6;} }

        private string TerminalDatabasePath {
            get {
                // With the storage-card flag the path is prefixed with /Storage Card; otherwise it
                // starts at /Program Files on the device root.
                return String.Format("{0}/Program Files/Nornelin Telemetria/Inkasent mobile/Baza danych.sdf", (_searchOnStorageCard ? "/Storage Card" : ""));
            }
        }

        protected TerminalDatabase Database { get { return base.Database as TerminalDatabase; } }

        private string GenerateLocalDatabaseName() {
            return String.Format("{0}\\{1}.sdf", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
        }

        protected override DatabaseBase ConnectToDatabase() {
            var localPath = GenerateLocalDatabaseName();
            
            try {
                // The connection is opened only if needed. The finally below disconnects even
                // after a failed existence check or copy, so no connection outlives this call.
                if (!_rapi.Connected) {
                    _rapi.Connect();
                }

                if (!_rapi.DeviceFileExists(TerminalDatabasePath)) {
                    throw new Exception(LanguageManager.Current.GetString("IncasentMobileDatabaseNotExists"));
                }

                _rapi.CopyFileFromDevice(localPath, TerminalDatabasePath);
                return new TerminalDatabase(localPath);
            } finally {
                _rapi.Disconnect();
            }
        }

        private void DeleteFile(string fileName) {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) {
                File.Delete(fileName);
            }
        }

        protected override void OnDisconnecting(DatabaseBase database) {
            var terminalDatabase = database as TerminalDatabase;

            if (terminalDatabase == null) {
                throw new ArgumentException("database should be TerminalDatabase class");
            }

            // Each line inserts a new GUID just before the four-character .sdf extension. This
            // gives two distinct temporary names in the same device folder: one for the upload and
            // one to park the current file.
            var currentQuidTerminalDatabasePath = TerminalDatabasePath.Insert(TerminalDatabasePath.Length - 4, Guid.NewGuid().ToString());
            var currentQuidTerminalDatabaseOldPath = TerminalDatabasePath.Insert(TerminalDatabasePath.Length - 4, Guid.NewGuid().ToString());

            try {
                if (!terminalDatabase.ChangesRejected) {
                    if (!_rapi.Connected) {
                        _rapi.Connect();
                    }
                    // The upload goes to the temporary name first, so a failed copy leaves the
                    // existing device database untouched. Any partial file is removed before the
                    // exception is rethrown.
                    try {
                        _rapi.CopyFileToDevice(terminalDatabase.FilePath, currentQuidTerminalDatabasePath);
                    } catch(Exception e) {
                        e.ToString();
                        //if "Not enough memory to complete the operation" error will ocurre
                        //the file is created so need to delete 
                        if (_rapi.DeviceFileExists(currentQuidTerminalDatabasePath)) {
                            _rapi.DeleteDeviceFile(currentQuidTerminalDatabasePath);
                        }
                        throw;
                    }
                    // The files are swapped by renaming: the current file is moved aside, the
                    // upload is moved into place, and then the old file is deleted.
                    _rapi.MoveDeviceFile(TerminalDatabasePath, currentQuidTerminalDatabaseOldPath);
                    _rapi.MoveDeviceFile(currentQuidTerminalDatabasePath, TerminalDatabasePath);
                    _rapi.DeleteDeviceFile(currentQuidTerminalDatabaseOldPath);
                }

                // This is also reached when changes were rejected, so the local copy is disposed
                // and deleted without uploading. Any failure here or above is wrapped in one outer
                // Exception.
                DisposeDatabase(terminalDatabase);
            } catch (Exception ex) {
                throw new Exception("Błąd zapisu bazy danych do terminala.", ex);
            } finally {
                _rapi.Disconnect();
            }
        }

        private void DisposeDatabase(TerminalDatabase terminalDatabase) {
            terminalDatabase.Dispose();
            DeleteFile(terminalDatabase.FilePath);
        }

        /// <summary>
        /// A new list is built on every read, so callers can modify it without affecting later
        /// results.
        /// </summary>
        public override List<DeviceTypes> ServedDeviceTypes {
            get {
                return new List<DeviceTypes>() { 
                    DeviceTypes.AtWmbus01, DeviceTypes.AtWmbus04, DeviceTypes.AtWmbus07, DeviceTypes.AtWmbus08, DeviceTypes.AtWmbus09,
                    DeviceTypes.AtWmbus10, DeviceTypes.AtWmbus11, DeviceTypes.AtWmbus112, DeviceTypes.AtWmbus161, DeviceTypes.AtWmbus162,
                    DeviceTypes.AtWmbus17, DeviceTypes.AtWmbus18Ah, DeviceTypes.AtWmbus18Bh, DeviceTypes.AtWmbus19, DeviceTypes.AtWmbusMr01,
                    DeviceTypes.AtWmbusMr01z, DeviceTypes.AtWmbusMr02, DeviceTypes.AtWmbusMr02z, DeviceTypes.AtWmbusMr03z, DeviceTypes.AtWmbusMr04z,
                    DeviceTypes.AtWmbusMr05z, DeviceTypes.AtWmbusMr06z, DeviceTypes.AtWmbusMr07z, DeviceTypes.AtWmbusMr08z, DeviceTypes.AtWmbusMr09z,
                    DeviceTypes.AtWmbusMr10, DeviceTypes.Eitn305, DeviceTypes.Eitn3051, DeviceTypes.Eitn306, DeviceTypes.UnifloGxE,
                    DeviceTypes.UnifloGxS, DeviceTypes.AtWmbusG01, DeviceTypes.CalviVo, DeviceTypes.SolvoDexNa2, DeviceTypes.SolvoDexNa3,
                    DeviceTypes.SolvoDexNa4, DeviceTypes.SolvoDexNa5, DeviceTypes.SolvoDexNa6
                };
            }
        }
    }
}
