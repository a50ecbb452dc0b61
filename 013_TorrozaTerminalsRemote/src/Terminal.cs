/*
 * Remote terminal whose availability comes from a flag on the resolved ISonarServerService,
 * queried on every read of IsAvaible. Construction starts a background task that checks
 * reads-collector credentials and, on success, raises IsAvaibleChanged through Invoke so listeners
 * can read IsAvaible again. Connecting creates a TerminalDatabase from ConnectionParameter, which
 * must parse as a Guid topic id. Services come from fresh lifetime scopes on Program.Container, so
 * the container must be built before a Terminal is created.
 */
using AT.Models.Devices;
using Autofac;
using Torroza.Models;
using Torroza.Models.Models.ReadsCollectors;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Torroza.Terminals.Remote
{
    public class Terminal : TerminalBase
    {
        /// <summary>
        /// Not cached: each read opens a new lifetime scope and queries the service.
        /// </summary>
        public override bool IsAvaible
        {
            get
            {
                return CheckLicence();
            }
        }
        public override event TerminalEventHandler IsAvaibleChanged;
        public override Torroza.Terminals.Types Type
        {
            get { return Torroza.Terminals.Types.Remote; }
        }
        internal TerminalDatabase Database
        {
            get { return base.Database as TerminalDatabase; }
        }

        public Terminal()
        {
            // Runs off the constructing thread, so construction does not wait for the credential
            // check; the event may fire after the constructor returns, or never if the check
            // fails.
            Task.Factory.StartNew(this.CheckServiceConnection);
        }

        private void CheckServiceConnection()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
            {
                if (scope.Resolve<IReadsCollectorsService>().CheckCredentials())
                {
                    RaiseIsAvaibleChanged();
                }
            }
        }

        /// <summary>
        /// Dropping every subscriber stops a background check that finishes late from calling them
        /// after disposal.
        /// </summary>
        protected override void OnDisposing() {this.IsAvaibleChanged = null;}

        private void RaiseIsAvaibleChanged()
        {
            // The null check inside the delegate covers both the case of no subscribers and a list
            // cleared by OnDisposing.
            this.Invoke(() =>
                {
                    if (this.IsAvaibleChanged != null)
                        this.IsAvaibleChanged(this);
                });
        }

        /// <summary>
        /// Builds a path of the form &lt;AppData&gt;\&lt;new guid&gt;.sdf, which is unique on each
        /// call.
        /// </summary>
        private string GenerateLocalDatabaseName() {return String.Format("{0}\\{1}.sdf", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Guid.NewGuid());}

        /// <summary>
        /// If ConnectionParameter does not parse, the TerminalDatabase constructor throws
        /// InvalidDataException here.
        /// </summary>
        protected override DatabaseBase ConnectToDatabase() {return new TerminalDatabase(this.ConnectionParameter);}

        private void DeleteFile(string fileName)
        {
            // An empty name or a missing file is ignored, so deleting the same file twice is
            // harmless.
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }

        protected override void OnDisconnecting(DatabaseBase database) { }

        /// <summary>
        /// Each call resolves ISonarServerService from a short-lived scope, so the answer reflects
        /// the service's current state.
        /// </summary>
        private bool CheckLicence()
        {
            using (var scope = Program.Container.BeginLifetimeScope())
                return scope.Resolve<Torroza.Models.Models.SonarServer.ISonarServerService>().RemoteTerminalAccessGranted;
        }

        private void DisposeDatabase(TerminalDatabase terminalDatabase) { }

        /// <summary>
        /// A new list is built on each read, so callers may change it without affecting the
        /// terminal.
        /// </summary>
        public override List<AT.Models.Devices.Types> ServedDeviceTypes
        {
            get
            {
                return new List<AT.Models.Devices.Types>(new AT.Models.Devices.Types[] { 
                    (AT.Models.Devices.Types)1, 
                    (AT.Models.Devices.Types)4, 
                    (AT.Models.Devices.Types)7, 
                    (AT.Models.Devices.Types)8, 
                    (AT.Models.Devices.Types)134, 
                    (AT.Models.Devices.Types)9, 
                    (AT.Models.Devices.Types)10, 
                    (AT.Models.Devices.Types)11, 
                    (AT.Models.Devices.Types)135, 
                    (AT.Models.Devices.Types)12, 
                    (AT.Models.Devices.Types)137, 
                    (AT.Models.Devices.Types)14, 
                    (AT.Models.Devices.Types)138, 
                    (AT.Models.Devices.Types)15, 
                    (AT.Models.Devices.Types)16, 
                    (AT.Models.Devices.Types)17, 
                    (AT.Models.Devices.Types)18, 
                    (AT.Models.Devices.Types)19, 
                    (AT.Models.Devices.Types)20, 
                    (AT.Models.Devices.Types)21, 
                    (AT.Models.Devices.Types)26, 
                    (AT.Models.Devices.Types)27, 
                    (AT.Models.Devices.Types)28, 
                    (AT.Models.Devices.Types)37, 
                    (AT.Models.Devices.Types)107, 
                    (AT.Models.Devices.Types)136, 
                    (AT.Models.Devices.Types)44, 
                    (AT.Models.Devices.Types)45, 
                    (AT.Models.Devices.Types)125, 
                    (AT.Models.Devices.Types)13, 
                    (AT.Models.Devices.Types)39, 
                    (AT.Models.Devices.Types)40, 
                    (AT.Models.Devices.Types)41, 
                    (AT.Models.Devices.Types)42, 
                    (AT.Models.Devices.Types)109, 
                    (AT.Models.Devices.Types)283, 
                    (AT.Models.Devices.Types)282,
                    (AT.Models.Devices.Types)304,
                    (AT.Models.Devices.Types)318,
                    (AT.Models.Devices.Types)319,
                    (AT.Models.Devices.Types)335,
                    (AT.Models.Devices.Types)333
                });
            }
        }
    }
}
