/*
 * Carries the options for one import run: the source path and import type, how measurement point
 * names are chosen, the target database model, and default device types and models for each meter
 * kind. It also holds the lists of record numbers with errors and warnings, the read lines and the
 * imported objects. For MDB imports it builds the Jet OLE DB connection string from the file path.
 */
using AT.Models.Devices;
using Torroza.Database.Local;
using Torroza.Import.Aes;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Torroza.Import.Classes
{
    public class Settings : ISettings, IDisposable
    {
		public OleDbConnection SourceDbConnection { get; set; }
		public Types DefaultWatermeterDeviceType { get; set; }
		public Types DefaultGasmeterDeviceType { get; set; }
		public Types DefaultHeatmeterDeviceType { get; set; }
		public Types DefaultHeatdivosorDeviceType { get; set; }
		public Enum DefaultWatermeterDeviceModel { get; set; }
		public Enum DefaultGasmeterDeviceModel { get; set; }
		public Enum DefaultHeatmeterDeviceModel { get; set; }
		public Enum DefaultHeatdivisorDeviceModel { get; set; }
		public List<int> RecordNumbersWithWarnings { get; set; } = new List<int>();
		public List<int> RecordNumbersWithErrors { get; set; } = new List<int>();
		public List<string> Lines { get; set; } = new List<string>();
		public Objects Objects { get; set; } = new Objects();
		/// <summary>
		/// The interface setter casts to Objects, so assigning another IObjects implementation
		/// throws InvalidCastException, while null passes the cast and clears the property.
		/// </summary>
		IObjects ISettings.Objects { get => Objects; set => Objects = (Objects)value; }
		public string FilePath { get; set; }
		public ImportTypes ImportType { get; set; }
		public MeasurementPointNameSource MeasurementPointNameSource { get; set; }
		public bool GetMeasurementPointNameFromRadioNumberIfNoteEmpty { get; set; }
		public Model Database { get; set; }
		public int DatabaseVersion { get; set; }
		/// <summary>
		/// Returns null for every import type except TorrozaPc2Mdb. For example, FilePath a b.mdb
		/// gives Data Source="a b.mdb", and the quotes keep a path with spaces as one value.
		/// </summary>
		public string MdbConnectionString
		{
			get
			{
				if (ImportType == ImportTypes.TorrozaPc2Mdb)
				{
					return "Provider=Microsoft.Jet.OLEDB.4.0;" +
						   $@"Data Source=""{FilePath}"";" +
						   "Persist Security Info=True";
				}

				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Sets only the core options, so the default device types keep their zero enum value and
		/// the default models stay null.
		/// </summary>
		public Settings(ImportTypes importType, string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty, Model database)
        {
            FilePath = filePath;
            ImportType = importType;
            MeasurementPointNameSource = measurementPointNameSource;
            GetMeasurementPointNameFromRadioNumberIfNoteEmpty = getMeasurementPointNameFromRadioNumberIfNoteEmpty;
            Database = database;
        }

		/// <summary>
		/// Chains to the core constructor with a null database, so Database stays null. The later
		/// FilePath and ImportType assignments repeat values the chained call already set.
		/// </summary>
		public Settings(ImportTypes importType, string filePath, MeasurementPointNameSource measurementPointNameSource, bool getMeasurementPointNameFromRadioNumberIfNoteEmpty,
			Types defaultWatermeterDeviceType, Types defaultGasmeterDeviceType, Types defaultHeatmeterDeviceType, Types defaultHeatdivosorDeviceType,
			Enum defaultWatermeterDeviceModel, Enum defaultGasmeterDeviceModel, Enum defaultHeatmeterDeviceModel, Enum defaultHeatdivisorDeviceModel) : this(importType, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty, null)
		{
            DefaultWatermeterDeviceModel = defaultWatermeterDeviceModel;
            DefaultGasmeterDeviceModel = defaultGasmeterDeviceModel;
            DefaultHeatmeterDeviceModel = defaultHeatmeterDeviceModel;
            DefaultHeatdivisorDeviceModel = defaultHeatdivisorDeviceModel;
            DefaultWatermeterDeviceType = defaultWatermeterDeviceType;
            DefaultGasmeterDeviceType = defaultGasmeterDeviceType;
            DefaultHeatmeterDeviceType = defaultHeatmeterDeviceType;
            DefaultHeatdivosorDeviceType = defaultHeatdivosorDeviceType;
            FilePath = filePath;
            ImportType = importType;
        }

        /// <summary>
        /// Clears the Objects reference without calling Dispose on it. SourceDbConnection is not
        /// disposed here either.
        /// </summary>
        public void Dispose()
        {
			Objects = null;
		}
    }
}
