/*
 * Imports from a text file by reading all its lines into the settings and then running two tasks
 * in order: a file check and the import itself. One constructor accepts only the CSV import type,
 * the other only the Aes type, and each throws NotSupportedException for any other type. The file
 * is read in WorkerDoWork on the background thread, using the ANSI code page of the UI culture.
 */
using Torroza.Import.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace Torroza.Import.Imports
{
    public class ImportFromCsv: ImportBase
    {
        #region Private fields

        private ImportTypes _importType;

        #endregion

        #region Properties

        protected Tasks.CsvTaskViewModel CheckingFileTask { get; private set; }

        public Tasks.CsvTaskViewModel CsvImportTask { get; private set; }

        #endregion

        #region Constructors

        public ImportFromCsv(ImportTypes importType, string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty, Database.Local.Model database, bool checkImportFile = true)
        {
            if (importType != ImportTypes.TorrozaPc3Csv)
            {
                throw new NotSupportedException("Only for Inkasent PC 2 database import");
            }

            // Settings are created before the tasks, which both receive this instance and so share
            // its lines.
            Settings = new Settings(ImportTypes.TorrozaPc3Csv, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty, database);
            _importType = importType;
            CheckingFileTask = new Tasks.CsvTasks.CheckingFileTask(Settings, checkImportFile);
            CsvImportTask = new Tasks.CsvTasks.MeasurementPointsImportTask(Settings, checkImportFile);

        }

        public ImportFromCsv(ImportTypes importType, string filePath)
        {
            if (importType != ImportTypes.TorrozaAes)
            {
                throw new NotSupportedException("Only for Aes import");
            }

            _importType = importType;
            Settings = new Aes.Settings(filePath);
            CheckingFileTask = new Tasks.AesTasks.CheckingFileTask(Settings);
            CsvImportTask = new Tasks.AesTasks.AesImportTask(Settings);
        }

        #endregion

        protected override void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // With an empty or blank path nothing is read and no task runs, so the worker
            // completes normally.
            if (!string.IsNullOrWhiteSpace(Settings.FilePath))
            {
                try
                {
                    // The whole file is appended to Settings.Lines before any task runs, and the
                    // tasks read it from there.
                    using (StreamReader reader = new StreamReader(Settings.FilePath, Encoding.GetEncoding(Assets.Languages.LanguageManager.UiCulture.TextInfo.ANSICodePage)))
                    {
                        while (!reader.EndOfStream)
                        {
                            Settings.Lines.Add(reader.ReadLine());
                        }
                    }
                }
                catch
                {
                    // A read failure is replaced by a localized message without the original
                    // exception, and RunWorkerCompleted reports it as an error.
                    throw new Exception(Assets.Languages.LanguageManager.Current.GetString("ErrorReadingFile", false));
                }

                LoopTasks(e);
            }
        }

        #region IMigrator

        /// <summary>
        /// Returns null once Dispose has cleared Settings.
        /// </summary>
        public override Tasks.TaskBase[] GetTaskToRun()
        {
            if (Settings != null)
            {
                return new List<Tasks.TaskBase>()
                {
                    CheckingFileTask,
                    CsvImportTask
                }.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Settings is null after base.Dispose only if the worker was idle, and only then is the
        /// import task cleaned up.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (Settings == null)
            {
                CsvImportTask.Cleanup();
            }
        }

        #endregion
    }
}
