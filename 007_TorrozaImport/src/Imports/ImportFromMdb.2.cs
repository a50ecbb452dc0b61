/*
 * Imports from an Access database over OleDb by running a fixed sequence of tasks that share one
 * settings object. The constructor builds the settings from the path, the name-source options and
 * default device types and models for each meter kind, then creates every task on them.
 * WorkerDoWork creates a connection from the settings' connection string and stores it in the
 * settings. It runs LoopTasks inside a using block, so the connection lives only while the tasks
 * run.
 */
using Torroza.Import.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using Torroza.Import.Tasks.MdbTasks;
using CheckingFileTask = Torroza.Import.Tasks.MdbTasks.CheckingFileTask;

namespace Torroza.Import.Imports
{
    public class ImportFromMdb: ImportBase
    {
        #region Properties

        /// <summary>
        /// Each task property is set once in the constructor and then read by GetTaskToRun and
        /// Dispose.
        /// </summary>
        protected CheckingFileTask CheckingFileTask
        { get; private set; }

        protected BuildingsListsImportTask BuildingsListsImportTask
        { get; private set; }

        protected BuildingsImportTask BuildingsImportTask
        { get; private set; }

        protected CooperativesImportTask CooperativesImportTask
        { get; private set; }

        protected DevicesImportTask DevicesImportTask
        { get; private set; }

        protected GasmetersReadsImportTask GasmetersReadsImportTask
        { get; private set; }

        protected HeatmetersReadsImportTask HeatmetersReadsImportTask
        { get; private set; }

        protected LocalsImportTask LocalsImportTask
        { get; private set; }

        protected RoutesImportTask RoutesImportTask
        { get; private set; }

        protected StairCasesImportTask StairCasesImportTask
        { get; private set; }

        protected WatermeterLoggedReadsImportTask WatermeterLoggedReadsImportTask
        { get; private set; }

        protected WatermetersInstantReadsImportTask WatermetersInstantReadsImportTask
        { get; private set; }

        protected HeatDivisorsReadsImportTask HeatDivisorsReadsImportTask
        { get; private set; }

        #endregion

        #region Constructors

        public ImportFromMdb(string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty,
                                 Types defaultWatermeterDeviceType, Types defaultGasmeterDeviceType, Types defaultHeatmeterDeviceType, Types defaultHeatdivosorDeviceType, Enum defaultWatermeterDeviceModel,
                                 Enum defaultGasmeterDeviceModel, Enum defaultHeatmeterDeviceModel, Enum defaultHeatdivisorDeviceModel)
        {
            // Settings is held in the ISettings base field, so every use below casts it back to
            // Classes.Settings.
            Settings = new Settings(ImportTypes.InkasentPc3Mdb, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty, defaultWatermeterDeviceType, defaultGasmeterDeviceType,
                                        defaultHeatmeterDeviceType, defaultHeatdivosorDeviceType, defaultWatermeterDeviceModel, defaultGasmeterDeviceModel, defaultHeatmeterDeviceModel, defaultHeatdivisorDeviceModel);
            // All tasks get the same settings instance, which is how they share the source
            // connection.
            CheckingFileTask = new CheckingFileTask((Classes.Settings)Settings);
            BuildingsListsImportTask = new BuildingsListsImportTask((Classes.Settings)Settings);
            BuildingsImportTask = new BuildingsImportTask((Classes.Settings)Settings);
            CooperativesImportTask = new CooperativesImportTask((Classes.Settings)Settings);
            DevicesImportTask = new DevicesImportTask((Classes.Settings)Settings);
            GasmetersReadsImportTask = new GasmetersReadsImportTask((Classes.Settings)Settings);
            HeatmetersReadsImportTask = new HeatmetersReadsImportTask((Classes.Settings)Settings);
            LocalsImportTask = new LocalsImportTask((Classes.Settings)Settings);
            RoutesImportTask = new RoutesImportTask((Classes.Settings)Settings);
            StairCasesImportTask = new StairCasesImportTask((Classes.Settings)Settings);
            WatermeterLoggedReadsImportTask = new WatermeterLoggedReadsImportTask((Classes.Settings)Settings);
            WatermetersInstantReadsImportTask = new WatermetersInstantReadsImportTask((Classes.Settings)Settings);
            HeatDivisorsReadsImportTask = new HeatDivisorsReadsImportTask((Classes.Settings)Settings);
        }

        #endregion

        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // A blank connection string skips every task, and the run completes normally.
            if (!string.IsNullOrWhiteSpace(((Classes.Settings)Settings).MdbConnectionString))
            {
                try
                {
                    // The connection is placed in the settings before the loop because the tasks
                    // take it from there. Leaving the using block disposes it.
                    using (OleDbConnection connection = new OleDbConnection(((Classes.Settings)Settings).MdbConnectionString))
                    {
                        ((Classes.Settings)Settings).SourceDbConnection = connection;
                        LoopTasks(e);
                    }
                }
                catch
                {
                    // Any exception from the connection or from a task is replaced by the generic
                    // read-error message, so the underlying cause does not reach
                    // RunWorkerCompleted.
                    throw new Exception(Assets.Languages.LanguageManager.Current.GetString("ErrorReadingFile", false));
                }
            }
        }

        #region IMigrator

        /// <summary>
        /// The list sets the run order: the file check, then routes, cooperatives, buildings, stair
        /// cases, locals and building lists, then devices, then every read task. Returns null once
        /// Settings has been cleared.
        /// </summary>
        public override Tasks.TaskBase[] GetTaskToRun()
        {
            if (Settings != null)
            {
                return new List<Tasks.TaskBase>()
                {
                    CheckingFileTask,
                    RoutesImportTask, 
                    CooperativesImportTask, 
                    BuildingsImportTask,
                    StairCasesImportTask,
                    LocalsImportTask,
                    BuildingsListsImportTask,
                    DevicesImportTask,
                    WatermeterLoggedReadsImportTask,
                    WatermetersInstantReadsImportTask,
                    GasmetersReadsImportTask,
                    HeatmetersReadsImportTask,
                    HeatDivisorsReadsImportTask
                }.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Tasks are cleaned up only when base.Dispose released the settings, which happens when
        /// the worker was idle. A busy worker only gets a cancel request.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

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

        #endregion

    }
}
