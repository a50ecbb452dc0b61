/*
 * Carries the configuration and working state of an Inkasent import. This includes the source path
 * and import type, how measurement point names are chosen, an optional database model, default
 * device types and models for each meter kind, and the Objects result holder shared through
 * ISettings. The first constructor sets up empty lists and a fresh Objects. The second constructor
 * chains to the first with no database and then adds the device defaults. For MDB imports the
 * class also builds a Jet OLE DB connection string from the file path.
 */
using System;
using System.Collections.Generic;

using Torroza.Database.Local;

namespace Torroza.Import.Classes
{
	public class Settings : ISettings
	{
        /// <summary>
        /// Neither constructor assigns this, so it stays null until the caller sets it.
        /// </summary>
        public System.Data.OleDb.OleDbConnection SourceDbConnection { get; set; }
		public AT.Models.Devices.Types DefaultWatermeterDeviceType { get; set; }
		public AT.Models.Devices.Types DefaultGasmeterDeviceType { get; set; }
		public AT.Models.Devices.Types DefaultHeatmeterDeviceType { get; set; }
		public AT.Models.Devices.Types DefaultHeatdivosorDeviceType { get; set; }
		/// <summary>
		/// These are typed as Enum, so any enum type fits. They stay null unless the second
		/// constructor supplies them.
		/// </summary>
		public Enum DefaultWatermeterDeviceModel { get;  set; }
        public Enum DefaultGasmeterDeviceModel { get; set; }
		public Enum DefaultHeatmeterDeviceModel { get; set; }
		public Enum DefaultHeatdivisorDeviceModel { get; set; }
		public List<Int32> RecordNumbersWithWarnings { get; set; }
		public List<Int32> RecordNumbersWithErrors { get; set; }
		public List<String> Lines { get; set; }
		public IObjects Objects { get; set; }
		public String FilePath { get; set; }
		public ImportTypes ImportType { get; set; }
        public MeasurementPointNameSource MeasurementPointNameSource { get; set; }
        public Boolean GetMeasurementPointNameFromRadioNumberIfNoteEmpty { get; set; }
        public Model Database { get; set; }
        /// <summary>
        /// No constructor sets this, so it is 0 until it is assigned.
        /// </summary>
        public Int32 DatabaseVersion { get; set; }

		/// <summary>
		/// For example, FilePath C:\data\site.mdb with InkasentPc3Mdb gives Data
		/// Source="C:\data\site.mdb"; the quotes keep a path that contains spaces intact. For the
		/// CSV and AES import types the result is null.
		/// </summary>
		public String MdbConnectionString
		{
			get
			{
				if(ImportType == ImportTypes.InkasentPc3Mdb)
					return String.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=\"{0}\";Persist Security Info=True", FilePath);
				return null;
			}
		}

        public Settings(ImportTypes importType,
                               String filePath, 
                               MeasurementPointNameSource measurementPointNameSource,
                               Boolean getMeasurementPointNameFromRadioNumberIfNoteEmpty,
                               Model database)
		{
			RecordNumbersWithWarnings = new List<Int32>();
			RecordNumbersWithErrors = new List<Int32>();
			Lines = new List<String>();
			Objects = new Objects();
			FilePath = filePath;
			ImportType = importType;
            MeasurementPointNameSource = measurementPointNameSource;
            GetMeasurementPointNameFromRadioNumberIfNoteEmpty = getMeasurementPointNameFromRadioNumberIfNoteEmpty;
            Database = database;
		}

        /// <summary>
        /// Database is passed as null, so settings built by this constructor have no database
        /// model.
        /// </summary>
        public Settings(ImportTypes importType, 
                               String filePath, 
                               MeasurementPointNameSource measurementPointNameSource,
                               Boolean getMeasurementPointNameFromRadioNumberIfNoteEmpty, 
                               AT.Models.Devices.Types defaultWatermeterDeviceType,
                               AT.Models.Devices.Types defaultGasmeterDeviceType,
                               AT.Models.Devices.Types defaultHeatmeterDeviceType,
                               AT.Models.Devices.Types defaultHeatdivosorDeviceType,
                               Enum defaultWatermeterDeviceModel,
                               Enum defaultGasmeterDeviceModel,
                               Enum defaultHeatmeterDeviceModel,
							   Enum defaultHeatdivisorDeviceModel)
			: this(importType, filePath, measurementPointNameSource, getMeasurementPointNameFromRadioNumberIfNoteEmpty, null)
		{
            DefaultWatermeterDeviceModel = defaultWatermeterDeviceModel;
            DefaultGasmeterDeviceModel = defaultGasmeterDeviceModel;
            DefaultHeatmeterDeviceModel = defaultHeatmeterDeviceModel;
            DefaultHeatdivisorDeviceModel =  defaultHeatdivisorDeviceModel;

            DefaultWatermeterDeviceType = defaultWatermeterDeviceType;
            DefaultGasmeterDeviceType = defaultGasmeterDeviceType;
			DefaultHeatmeterDeviceType = defaultHeatmeterDeviceType;
			DefaultHeatdivosorDeviceType = defaultHeatdivosorDeviceType;
            
            FilePath = filePath;
            ImportType = importType;
        }

        /// <summary>
        /// The result holder is not disposed here, so its collections stay alive while anything
        /// else still references them.
        /// </summary>
        public void Dispose()
        {
            Objects = null;
        }
	}
}
