/*
 * Wraps one device row as a measurement point model, either by reading an existing row or by
 * creating and filling a new one. The row-reading constructor loads the device's reads in
 * meter-date order. It wraps each read as a Read that is given the list built so far, and checks
 * the water meter numbers the reads carry against the point's own. The copying constructor takes
 * values from another measurement point, writes them into a fresh row linked to a route and an
 * address node, and adds that row to the device table. Two private switches convert between wM-Bus
 * meter types and measured values, and a lookup turns stored location text back into
 * LocationTypes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using AT.Models.Devices;
using Torroza.Models.Routes;
using Torroza.Terminals.WindowsMobile.Classes;
using Torroza.Terminals.WindowsMobile.Database;
using static Torroza.Terminals.WindowsMobile.Database.DataSet;

namespace Torroza.Terminals.WindowsMobile.Models
{
    public class MeasurementPoint : DataRowModelBase<DeviceRow>, IMeasurementPoint
    {
        #region [ Properties ]

        public string Name { get; set; }

        public uint RadioNumber { get; set; }

        public AT.Models.Devices.Types Type { get; set; }

        public Enum Model { get; set; }

        public MeasuredValue MeasuredValue { get; set; }

        public string MeterNumber { get; set; }

        public IAddressNode AddressNode { get; set; }

        public LocationTypes Location { get; set; }

        public byte[] AesKey { get; set; }

        public ICollection<Torroza.Models.Reads.IRead> Reads { get; set; }

        public bool MainMeter { get; set; }

        public string Comments { get; set; }

        public IMeasurementPoint MainMeasurementPoint { get; set; }

        public decimal? Latitude { get; set; }

        public decimal? Longitude { get; set; }

        /// <summary>
        /// Holds meter number inconsistencies found while loading reads; the copying constructor
        /// adds none.
        /// </summary>
        public List<WatermeterNumberError> Errors = new List<WatermeterNumberError>();

        #endregion [ Properties ]

        #region [ Construvtor ]

        /// <summary>
        /// Builds the model from an existing row; it throws ArgumentOutOfRangeException through
        /// GetMeasuredValue when the row's meter type has no mapped measured value.
        /// </summary>
        public MeasurementPoint(DeviceRow deviceRow, IAddressNode addressNode, IMeasurementPoint mainMeasurementPoint) : base(deviceRow)
        {
            Errors = new List<WatermeterNumberError>();
            AddressNode = addressNode;
            Type = (AT.Models.Devices.Types)deviceRow.DeviceType;
            MeasuredValue = GetMeasuredValue((AT.Communication.Protocols.Wmbus.Data.MeterTypes)deviceRow.MeterType);
            RadioNumber = (uint)deviceRow.RadioNumber;
            // A null location maps to Unknown, and so does text that matches neither an enum name
            // nor its translated name.
            Location = deviceRow.IsLocationNull() ? LocationTypes.Unknown : GetLocation(deviceRow.Location);
            Comments = deviceRow.IsCommentNull() ? string.Empty : deviceRow.Comment;
            AesKey = deviceRow.IsAesKeyNull() ? null : deviceRow.AesKey;
            MainMeasurementPoint = mainMeasurementPoint;
            // Reads are sorted by meter date so that each Read sees only the earlier reads already
            // in Reads as its history.
            var reads = deviceRow.GetReadRows().OrderBy(e => e.MeterDate).ToList();
            Reads = new List<Torroza.Models.Reads.IRead>();
            bool valueHasInconsistency = false;
            foreach (var read in reads)
            {
                // Reads is passed before this read is added, so the new read's history excludes
                // itself.
                var readModel = new Read(read, this, Reads);
                Reads.Add(readModel);
                var waterRead = readModel.Data.OfType<WaterMeterRead>().FirstOrDefault();
                if (waterRead != null)
                {
                    // MeterNumber is set only here, from the first non-empty manufacturer number
                    // in date order, and that fill-in is itself recorded as an error.
                    if (string.IsNullOrEmpty(MeterNumber) && !string.IsNullOrEmpty(waterRead.ManufacturerNumber))
                    {
                        MeterNumber = waterRead.ManufacturerNumber;
                        Errors.Add(new WatermeterNumberError(this, WatermeterNumberInconsistency.EmptyMeasurementPointDataNumberInRead));
                    }
                    // The mismatch error is added at most once per point; for example numbers A,
                    // A, B give one EmptyMeasurementPointDataNumberInRead at the first read and
                    // one MeasurementPointDataOtherThenInRead at the third, and a fourth read with
                    // C adds nothing.
                    if (MeterNumber != waterRead.ManufacturerNumber && !valueHasInconsistency)
                    {
                        valueHasInconsistency = true;
                        Errors.Add(new WatermeterNumberError(this, WatermeterNumberInconsistency.MeasurementPointDataOtherThenInRead));
                    }
                }
            }

            // Model stays null when the row has no device model.
            if (!deviceRow.IsDeviceModelNull())
            {
                Model = Helper.GetTypeModel(Type, deviceRow.DeviceModel);
            }

            // The name is the radio number as plain decimal text.
            Name = $"{deviceRow.RadioNumber}";
        }

        /// <summary>
        /// Creates a new device row for measurementPointToAdd under route and addressNode; the row
        /// is added to dataSet.Device only at the end, after every column below is set, and Reads
        /// starts empty to match the cleared read flags.
        /// </summary>
        public MeasurementPoint(Route route, IMeasurementPoint measurementPointToAdd, AddressNode addressNode, DataSet dataSet) : base(dataSet.Device.NewDeviceRow())
        {
            if (measurementPointToAdd == null)
            {
                throw new ArgumentNullException(nameof(measurementPointToAdd));
            }
            if (route == null)
            {
                throw new ArgumentNullException(nameof(route));
            }
            if (addressNode == null)
            {
                throw new ArgumentNullException(nameof(addressNode));
            }
            
            AddressNode = addressNode;
            Name = measurementPointToAdd.Name;
            RadioNumber = measurementPointToAdd.RadioNumber;
            Type = measurementPointToAdd.Type;
            MeasuredValue = measurementPointToAdd.MeasuredValue;
            MeterNumber = measurementPointToAdd.MeterNumber;
            Location = measurementPointToAdd.Location;
            Model = measurementPointToAdd.Model;
            MainMeter = measurementPointToAdd.MainMeter;
            Comments = measurementPointToAdd.Comments;
            AesKey = measurementPointToAdd.AesKey;
            Reads = new Collection<Torroza.Models.Reads.IRead>();

            Row.RadioNumber = RadioNumber;
            // The serial number column gets the radio number as culture-invariant text, so 12345
            // becomes "12345".
            Row.SerialNumber = RadioNumber.ToString(CultureInfo.InvariantCulture);
            Row.DeviceType = (int)Type;
            // A null key falls back to the shared static array, so this column is not assigned
            // null.
            Row.AesKey = AesKey ?? _defaultAes;
            Row.DeviceModel = Helper.GetTypeModel(Type, Model);
            // Location is stored by enum name, which GetLocation matches on its first lookup when
            // the row is loaded again.
            Row.Location = Location.ToString();
            // Water and ColdWater both load as ColdWaterVolume, so a point loaded from a Water row
            // is saved here as ColdWater.
            Row.MeterType = (byte)GetMeterType(measurementPointToAdd.MeasuredValue);
            Row.RouteRow = route.Row;
            Row.NodeRow = addressNode.Row;
            Row.Adres = addressNode.GetAddressString();
            Row.HasReads = false;
            Row.HasReadErrors = false;
            Row.HasReadEvent = false;
            Row.Comment = Comments;

            dataSet.Device.Rows.Add(Row);
        }
        #endregion [ Construvtor ]

        private static readonly byte[] _defaultAes = new byte[16];

        /// <summary>
        /// Maps the row's wM-Bus meter type to the measured value; any meter type not listed
        /// throws.
        /// </summary>
        private MeasuredValue GetMeasuredValue(AT.Communication.Protocols.Wmbus.Data.MeterTypes meterType)
        {
            switch (meterType)
            {
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.Gas:
                    return MeasuredValue.GasVolume;
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.Heat:
                    return MeasuredValue.HeatEnergyConsumption;
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.HeatCostAllocator:
                    return MeasuredValue.HeatEnergyCosts;
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.HotWater:
                    return MeasuredValue.HotWaterVolume;
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.Water:
                case AT.Communication.Protocols.Wmbus.Data.MeterTypes.ColdWater:
                    return MeasuredValue.ColdWaterVolume;
                default:
                    throw new ArgumentOutOfRangeException(nameof(meterType));
            }
        }

        /// <summary>
        /// Inverse of GetMeasuredValue; no measured value maps back to Water, and unlisted values
        /// throw.
        /// </summary>
        private AT.Communication.Protocols.Wmbus.Data.MeterTypes GetMeterType(MeasuredValue measuredValue)
        {
            switch (measuredValue)
            {
                case MeasuredValue.ColdWaterVolume:
                    return AT.Communication.Protocols.Wmbus.Data.MeterTypes.ColdWater;
                case MeasuredValue.HotWaterVolume:
                    return AT.Communication.Protocols.Wmbus.Data.MeterTypes.HotWater;
                case MeasuredValue.GasVolume:
                    return AT.Communication.Protocols.Wmbus.Data.MeterTypes.Gas;
                case MeasuredValue.HeatEnergyConsumption:
                    return AT.Communication.Protocols.Wmbus.Data.MeterTypes.Heat;
                case MeasuredValue.HeatEnergyCosts:
                    return AT.Communication.Protocols.Wmbus.Data.MeterTypes.HeatCostAllocator;
                default:
                    throw new ArgumentOutOfRangeException(nameof(measuredValue));
            }
        }

        /// <summary>
        /// Tries the exact enum name first, then the name as translated by the current language
        /// manager, so both stored forms load; both dictionaries are rebuilt on every call.
        /// </summary>
        private LocationTypes GetLocation(string locationString)
        {
            var types = Enum.GetValues(typeof(LocationTypes)).OfType<LocationTypes>().ToDictionary(e => e.ToString(), e => e);
            var typesNamesDictionary = Enum.GetValues(typeof(LocationTypes)).OfType<LocationTypes>().ToDictionary(e => Assets.Languages.LanguageManager.Current.GetString(e.ToString(),false), e => e);
            var retVal = LocationTypes.Unknown;
            LocationTypes locationType;
            if (types.TryGetValue(locationString, out locationType))
            {
                retVal = locationType;
            }else if (typesNamesDictionary.TryGetValue(locationString, out locationType))
            {
                retVal = locationType;
            }

            return retVal;
        }
    }
}
