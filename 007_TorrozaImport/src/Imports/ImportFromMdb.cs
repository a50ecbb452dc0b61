/*
 * Imports data from an OLE DB source described by the settings, as a fixed sequence of tasks that
 * share one Settings object. The constructor builds the settings and one instance of each task.
 * GetTaskToRun lists the tasks in run order. WorkerDoWork opens the source connection, stores it
 * on the settings so the tasks can reach it, and calls LoopTasks while the connection is still
 * alive. Dispose defers to the base class and then calls each task's Cleanup, but only if the
 * settings are null at that point.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using Torroza.Assets.Languages;
using Torroza.Import.Classes;
using Torroza.Import.Tasks;
using Torroza.Import.Tasks.MdbTasks;

namespace Torroza.Import.Imports
{
    public class ImportFromMdb : ImportBase
    {
        /// <summary>
        /// Hides the base Settings with a typed view. The getter casts, so base.Settings must hold
        /// this Settings type or be null.
        /// </summary>
        private new Settings Settings { get => (Settings)base.Settings; set => base.Settings = value; }

        protected CheckingFileTask CheckingFileTask { get; private set; }

        protected BuildingsListsImportTask BuildingsListsImportTask { get; private set; }

        protected BuildingsImportTask BuildingsImportTask { get; private set; }

        protected CooperativesImportTask CooperativesImportTask { get; private set; }

        protected DevicesImportTask DevicesImportTask { get; private set; }

        protected GasmetersReadsImportTask GasmetersReadsImportTask { get; private set; }

        protected HeatmetersReadsImportTask HeatmetersReadsImportTask { get; private set; }

        protected LocalsImportTask LocalsImportTask { get; private set; }

        protected RoutesImportTask RoutesImportTask { get; private set; }

        protected StairCasesImportTask StairCasesImportTask { get; private set; }

        protected WatermeterLoggedReadsImportTask WatermeterLoggedReadsImportTask { get; private set; }

        protected WatermetersInstantReadsImportTask WatermetersInstantReadsImportTask { get; private set; }

        protected HeatDivisorsReadsImportTask HeatDivisorsReadsImportTask { get; private set; }

        public ImportFromMdb(string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty,
            AT.Models.Devices.Types defaultWatermeterDeviceType,
            AT.Models.Devices.Types defaultGasmeterDeviceType,
            AT.Models.Devices.Types defaultHeatmeterDeviceType,
            AT.Models.Devices.Types defaultHeatdivosorDeviceType,
            Enum defaultWatermeterDeviceModel,
            Enum defaultGasmeterDeviceModel,
            Enum defaultHeatmeterDeviceModel,
            Enum defaultHeatdivisorDeviceModel)
            : base()
        {
            // The import type is always TorrozaPc2Mdb. The device types and models passed in are
            // the defaults the tasks fall back on.
            Settings = new Settings(ImportTypes.TorrozaPc2Mdb, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty,
                defaultWatermeterDeviceType,
                defaultGasmeterDeviceType,
                defaultHeatmeterDeviceType,
                defaultHeatdivosorDeviceType,
                defaultWatermeterDeviceModel,
                defaultGasmeterDeviceModel,
                defaultHeatmeterDeviceModel,
                defaultHeatdivisorDeviceModel);
            // Every task receives the same Settings instance, which later carries the source
            // connection that WorkerDoWork assigns.
            CheckingFileTask = new CheckingFileTask(Settings);
            BuildingsListsImportTask = new BuildingsListsImportTask(Settings);
            BuildingsImportTask = new BuildingsImportTask(Settings);
            CooperativesImportTask = new CooperativesImportTask(Settings);
            DevicesImportTask = new DevicesImportTask(Settings);
            GasmetersReadsImportTask = new GasmetersReadsImportTask(Settings);
            HeatmetersReadsImportTask = new HeatmetersReadsImportTask(Settings);
            LocalsImportTask = new LocalsImportTask(Settings);
            RoutesImportTask = new RoutesImportTask(Settings);
            StairCasesImportTask = new StairCasesImportTask(Settings);
            WatermeterLoggedReadsImportTask = new WatermeterLoggedReadsImportTask(Settings);
            WatermetersInstantReadsImportTask = new WatermetersInstantReadsImportTask(Settings);
            HeatDivisorsReadsImportTask = new HeatDivisorsReadsImportTask(Settings);
        }
        /// <summary>
        /// Does nothing when the connection string is null, empty or whitespace, so no task runs in
        /// that case.
        /// </summary>
        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Settings.MdbConnectionString))
            {
                try
                {
                    // The using block closes the connection once LoopTasks returns or throws, so
                    // the tasks must finish their reads within that call.
                    // Settings.SourceDbConnection still refers to the disposed connection
                    // afterwards.
                    using (OleDbConnection sourceDbConnection = new OleDbConnection(Settings.MdbConnectionString))
                    {
                        Settings.SourceDbConnection = sourceDbConnection;
                        LoopTasks(e);
                    }
                }
                catch
                {
                    // Any failure, including one thrown by a task inside LoopTasks, is replaced by
                    // a localized message for a file read error. The original exception is not
                    // attached.
                    throw new ApplicationException(LanguageManager.Current.GetString("ErrorReadingFile", false));
                }
            }
        }

        /// <summary>
        /// Returns the tasks in run order, or null when Settings is null.
        /// </summary>
        public override TaskBase[] GetTaskToRun()
        {
            if (Settings != null)
            {
                List<TaskBase> tasks = new List<TaskBase>();
                // The file check runs first. Routes, cooperatives, buildings, staircases, locals,
                // building lists and devices follow, and the water, gas, heat and heat divisor
                // read imports run last.
                tasks.Add(CheckingFileTask);

                tasks.Add(RoutesImportTask);
                tasks.Add(CooperativesImportTask);
                tasks.Add(BuildingsImportTask);
                tasks.Add(StairCasesImportTask);
                tasks.Add(LocalsImportTask);
                tasks.Add(BuildingsListsImportTask);
                tasks.Add(DevicesImportTask);
                tasks.Add(WatermeterLoggedReadsImportTask);
                tasks.Add(WatermetersInstantReadsImportTask);
                tasks.Add(GasmetersReadsImportTask);
                tasks.Add(HeatmetersReadsImportTask);
                tasks.Add(HeatDivisorsReadsImportTask);

                return tasks.ToArray();
            }
            else
            {
                return null;
            }
        }

        #region Implementation of IDisposable

        public override void Dispose()
        {
            // Base disposal runs before the task cleanup.
            base.Dispose();

            // Task cleanup runs only when Settings is null after base.Dispose, so whether it runs
            // depends on what the base class does to the settings.
            if (Settings == null)
            {
                CheckingFileTask.Cleanup();
                BuildingsListsImportTask.Cleanup();
                BuildingsImportTask.Cleanup();
                CooperativesImportTask.Cleanup();
                DevicesImportTask.Cleanup();
                GasmetersReadsImportTask.Cleanup();
                HeatmetersReadsImportTask.Cleanup();
                LocalsImportTask.Cleanup();
                RoutesImportTask.Cleanup();
                StairCasesImportTask.Cleanup();
                WatermeterLoggedReadsImportTask.Cleanup();
                WatermetersInstantReadsImportTask.Cleanup();
                HeatDivisorsReadsImportTask.Cleanup();
            }
        }

        #endregion Implementation of IDisposable
    }
}
