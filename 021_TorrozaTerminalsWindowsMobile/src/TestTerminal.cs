/*
 * Implements a terminal backed by a file on disk. Connecting copies the source .sdf to a uniquely
 * named temporary file and opens it. Disconnecting copies that file back over the source unless
 * changes were rejected, then disposes it and deletes the temporary file. The terminal reports
 * itself as always available and serves no device types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torroza.Terminals.WindowsMobile.Database;
using DeviceTypes = AT.Models.Devices.Types;

namespace Torroza.Terminals.WindowsMobile {
    public class TestTerminal : TerminalBase {
        public TestTerminal(string sourceFilePath) {
            if (String.IsNullOrEmpty(sourceFilePath)) {
                throw new ArgumentNullException("sourceFilePath");
            }

            SourceFilePath = sourceFilePath;
        }

        public override bool IsAvaible { get { return true; } }

        public string SourceFilePath { get; private set; }

        /// <summary>
        /// This event is never raised in this class, since availability never changes.
        /// </summary>
        public override event TerminalEventHandler IsAvaibleChanged;

        protected override void OnDisposing() {
            IsAvaibleChanged = null;
        }

        public override Types Type { get { return Types.WindowsMobile6; } }

        protected TerminalDatabase Database { get { return base.Database as TerminalDatabase; } }

        /// <summary>
        /// ConnectToDatabase sets this path and OnDisconnecting reads it, so a disconnect must
        /// follow a connect on the same instance.
        /// </summary>
        private string _tempFilePath;

        private string GenerateLocalDatabaseName() {
            return String.Format("{0}\\{1}.sdf", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());
        }


        protected override DatabaseBase ConnectToDatabase() {

            _tempFilePath = GenerateLocalDatabaseName();
            File.Copy(SourceFilePath, _tempFilePath);

            return new TerminalDatabase(_tempFilePath);
        }

        protected override void OnDisconnecting(DatabaseBase database) {
            var terminalDatabase = database as TerminalDatabase;

            if (terminalDatabase == null) {
                throw new ArgumentException("database should be TerminalDatabase class");
            }

            if (!terminalDatabase.ChangesRejected) {
                // Overwriting is allowed because the source already exists. When changes were
                // rejected, the source file is left as it was.
                File.Copy(_tempFilePath, SourceFilePath, true);
            }

            DisposeDatabase(terminalDatabase);

        }

        private void DisposeDatabase(TerminalDatabase terminalDatabase) {
            terminalDatabase.Dispose();
            DeleteFile(terminalDatabase.FilePath);
        }

        private void DeleteFile(string fileName) {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName)) {
                File.Delete(fileName);
            }
        }

        public override List<DeviceTypes> ServedDeviceTypes {
            get {
                return new List<DeviceTypes> ();
            }
        }
    }
}
