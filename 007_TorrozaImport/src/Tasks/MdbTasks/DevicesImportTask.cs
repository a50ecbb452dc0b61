/*
 * Turns each row of the source device table into a MeasurementPoint, attaches it to the most
 * specific address node the row names and adds it to Settings.Objects.MeasurementPoints.
 * GetFilledDataTable fills the table and, on first use, builds three SourceId lookups of address
 * nodes in the order local, staircase, building. MigrateRecord indexes that array by position, so
 * both must keep the same order, and the lookups must exist before any row is migrated. The meter
 * type code drives three private mappings to a device type, model and measured value. Cleanup
 * clears the lookups so the next run rebuilds them.
 */
using AT.Models.Devices;
using Torroza.Import.Classes;
using Torroza.Import.DataSets.Inkasent2PcDataSetTableAdapters;
using Torroza.Import.Models;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace Torroza.Import.Tasks.MdbTasks
{
    public class DevicesImportTask : MdbTaskViewModel
    {
        private Dictionary<int, AddressNode>[] _addressNodes;

        public DevicesImportTask(Settings settings)
            : base(settings) { }

        public override string TaskShortName
        {
            get { return "DevicesImportTask"; }
        }

        #region Protected methods

        protected override void MigrateRecord(int rowNumber, DataRow dataRow)
        {
            var row = dataRow as DataSets.Inkasent2PcDataSet.UrządzeniaRow;

            if (row == null) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidDataSetRow", false));

            IAddressNode addressNode = null;

            // A local id wins over a staircase id, which wins over a building id; when all three
            // are null the point is created with no address node.
            if (!row.IsId_LokaluNull())
                addressNode = _addressNodes[0][row.Id_Lokalu];

            else if (!row.IsId_KlatkiNull())
                addressNode = _addressNodes[1][row.Id_Klatki];

            else if (!row.IsId_BudynkuNull())
                addressNode = _addressNodes[2][row.Id_Budynku];

            string measurementPointName = null;

            // With the RadioNumber setting, a row with Nr_Radiowy 1234 gets the name "1234"; with
            // any other setting the name starts as null and the note is tried next.
            if (!row.IsNr_RadiowyNull() && Settings.MeasurementPointNameSource == MeasurementPointNameSource.RadioNumber) measurementPointName = row.Nr_Radiowy.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // The note is used if no name was found yet; the radio number follows if the note is
            // empty and the setting allows it.
            if (string.IsNullOrWhiteSpace(measurementPointName) && !row.IsUwagiNull()) measurementPointName = row.Uwagi;

            if (string.IsNullOrWhiteSpace(measurementPointName) && Settings.GetMeasurementPointNameFromRadioNumberIfNoteEmpty && !row.IsNr_RadiowyNull()) measurementPointName = row.Nr_Radiowy.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // This is reached only when no radio number, note or fallback gave a non-blank name,
            // so every imported point has a name.
            if (string.IsNullOrWhiteSpace(measurementPointName)) throw new MigrateException(rowNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("UnableSetMeasurementPointName", false), row.Id);

            // Type is evaluated before Model and MeasuredValue in this initializer, so an unknown
            // meter type code fails in GetDeviceType first; RadioNumber becomes 0 when the column
            // is null.
            var measurementPoint = new Import.Models.MeasurementPoint
            {
                SourceId = row.Id,
                Name = measurementPointName,
                RadioNumber = !row.IsNr_RadiowyNull() ? (uint)row.Nr_Radiowy : default(uint),
                Type = GetDeviceType(rowNumber, row.Typ_Miernika, row.Id),
                Model = GetDeviceModel(rowNumber, row.Typ_Miernika, row.Id),
                MeasuredValue = GetMeasuredValue(rowNumber, row.Typ_Miernika, row.Param_1, row.Id),
                AddressNode = addressNode,
                Location = (LocationTypes)row.Lokalizacja,
                Reads = new Collection<Torroza.Models.Reads.IRead>(),
                Comments = !row.IsUwagiNull() ? row.Uwagi : null,
                MainMeter = !row.IsLgNull() && row.Lg,
                MainMeasurementPoint = null
            };

            // Points without an address node are still added to the global collection; only the
            // back-reference is skipped.
            if (measurementPoint.AddressNode != null) measurementPoint.AddressNode.MeasurementPoints.Add(measurementPoint);

            Settings.Objects.MeasurementPoints.Add(measurementPoint);
        }

        protected override DataTable GetFilledDataTable()
        {
            var adapter = new UrządzeniaTableAdapter { Connection = Settings.SourceDbConnection };

            var table = new DataSets.Inkasent2PcDataSet.UrządzeniaDataTable();

            adapter.Fill(table);

            // Array positions 0, 1 and 2 hold Local, Staircase and Building nodes, matching the
            // indexes used in MigrateRecord.
            if (_addressNodes == null) _addressNodes = new [] {
                        Settings.Objects.AddressNodes.OfType<AddressNode>().Where(e => e.Type == AddressNodeTypes.Local).ToDictionary(e => e.SourceId),
                        Settings.Objects.AddressNodes.OfType<AddressNode>().Where(e => e.Type == AddressNodeTypes.Staircase).ToDictionary(e => e.SourceId),
                        Settings.Objects.AddressNodes.OfType<AddressNode>().Where(e => e.Type == AddressNodeTypes.Building).ToDictionary(e => e.SourceId) };

            return table;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps the meter type code to what the point measures; for code 2, a Param_1 of 0 selects
        /// cold water and any other value selects hot water. Code 3 and any code outside 0 to 4
        /// throw.
        /// </summary>
        private MeasuredValue GetMeasuredValue(int recordNumber, int typMiernika, int param1, int identity)
        {
            switch (typMiernika)
            {
                case 0: // ciepłomierz
                    return MeasuredValue.HeatEnergyConsumption;

                case 1: // gazomierz
                    return MeasuredValue.GasVolume;

                case 2: // wodomierz
                    return param1 == 0 ? MeasuredValue.ColdWaterVolume : MeasuredValue.HotWaterVolume;

                case 4: // podzielnik
                    return MeasuredValue.HeatEnergyCosts;

                default: // invalid
                    throw new MigrateException(recordNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidMeterType", false), identity);
            }
        }

        /// <summary>
        /// Accepts the same codes as GetMeasuredValue and returns the device type configured in
        /// Settings for that kind of meter.
        /// </summary>
        private Types GetDeviceType(int recordNumber, int typMiernika, int identity)
        {
            switch (typMiernika)
            {
                case 0: // ciepłomierz
                    return Settings.DefaultHeatmeterDeviceType;

                case 1: // gazomierz
                    return Settings.DefaultGasmeterDeviceType;

                case 2: // wodomierz
                    return Settings.DefaultWatermeterDeviceType;

                case 4: // podzielnik
                    return Settings.DefaultHeatdivosorDeviceType;

                default: // invalid
                    throw new MigrateException(recordNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidMeterType", false), identity);
            }
        }

        /// <summary>
        /// Accepts the same codes again and returns the default model configured in Settings, typed
        /// as Enum.
        /// </summary>
        private Enum GetDeviceModel(int recordNumber, int typMiernika, int identity)
        {
            switch (typMiernika)
            {
                case 0: // ciepłomierz
                    return Settings.DefaultHeatmeterDeviceModel;

                case 1: // gazomierz
                    return Settings.DefaultGasmeterDeviceModel;

                case 2: // wodomierz
                    return Settings.DefaultWatermeterDeviceModel;

                case 4: // podzielnik
                    return Settings.DefaultHeatdivisorDeviceModel;

                default: // invalid
                    throw new MigrateException(recordNumber, Torroza.Assets.Languages.LanguageManager.Current.GetString("InvalidMeterType", false), identity);
            }
        }

        #endregion


        /// <summary>
        /// Clears and releases the lookups so that a later GetFilledDataTable builds them again
        /// from the current address nodes.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            if (_addressNodes != null)
            {
                _addressNodes.ToList().ForEach(e => { if (e != null) e.Clear(); });

                _addressNodes = null;
            }
        }
    }
}
