/*
 * Imports a TorrozaPc3Csv file with the same two-step flow: it reads every line of the file on the
 * worker thread, then runs a file-check task and a measurement-point import task that share one
 * Settings object. The constructor rejects any other import type with NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using Torroza.Assets.Languages;
using Torroza.Database.Local;
using Torroza.Import.Classes;
using Torroza.Import.Tasks;
using Torroza.Import.Tasks.CsvTasks;


namespace Torroza.Import.Imports
{
    public class ImportPc3FromCsv : ImportBase
    {
        #region Private fields

        private ImportTypes _importType;

        #endregion

        #region Properties

        protected CsvTaskViewModel CheckingFileTask
        {
            get;
            private set;
        }

        public CsvTaskViewModel CsvImportTask
        {
            get;
            private set;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// checkImportFile is passed to both the check task and the import task.
        /// </summary>
        public ImportPc3FromCsv(ImportTypes importType, string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty, Model database, bool checkImportFile = true)
        {
            if (importType != ImportTypes.TorrozaPc3Csv)
                throw new NotSupportedException("Only for Inkasent PC 2 database import");

            Settings = new Classes.Settings(ImportTypes.TorrozaPc3Csv, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty, database);
            _importType = importType;

            CheckingFileTask = new CheckingFileTask(Settings, checkImportFile);
            CsvImportTask = new MeasurementPointsImportTask(Settings, checkImportFile);
        }

        #endregion

        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // With a blank path nothing is read and no task runs; the run still finishes as
            // Completed.
            if (string.IsNullOrWhiteSpace(Settings.FilePath))
            {
                return;
            }

            try
            {
                // The file is decoded using the ANSI code page of the current UI culture.
                using (StreamReader sr = new StreamReader(Settings.FilePath, Encoding.GetEncoding(LanguageManager.UiCulture.TextInfo.ANSICodePage)))
                {
                    while (!sr.EndOfStream)
                    {
                        // Each line is stored in order in Settings.Lines for the tasks to parse.
                        Settings.Lines.Add(sr.ReadLine());
                    }
                }
            }
            catch
            {
                // Any read error becomes an ApplicationException with a localized message, which
                // the base class logs and shows.
                throw new ApplicationException(LanguageManager.Current.GetString("ErrorReadingFile"));
            }
            // Tasks run only after the file has been fully read.
            LoopTasks(e);
        }


        #region Overrides

        /// <inheritdoc />
        public override TaskBase[] GetTaskToRun()
        {
            // Returns the check task followed by the import task, or null once Settings has been
            // released.
            return Settings != null ? new List<TaskBase>() { CheckingFileTask, CsvImportTask }.ToArray() : null;
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            base.Dispose();

            // The import task is cleaned up only when base.Dispose released Settings, which
            // happens only if the worker was idle.
            if (Settings == null)
            {
                CsvImportTask.Cleanup();
            }
        }

        #endregion
    }
}
