/*
 * Describes one meter at an address node: its radio number, device type, model, measured value,
 * meter number, location, AES key and coordinates, and flags for whether reads, read errors or
 * read events were seen. The route constructor copies these from a source point for a node of an
 * address tree built for a route. The copy starts with an empty read collection and all three
 * flags cleared. Two private helpers map a wM-Bus meter type to a measured value and turn a
 * location name or translated label into a LocationTypes value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AT.Models.Devices;
using Torroza.Assets.Languages;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using Torroza.Terminals.Remote.Classes;
using Newtonsoft.Json;


namespace Torroza.Terminals.Remote.Models
{
    public class MeasurementPoint : IMeasurementPoint, IWmbusDevice
    {
        #region Properties and Fields
        public string Name { get; set; }
        public uint RadioNumber { get; set; }
        public AT.Models.Devices.Types Type { get; set; }
        [JsonIgnore]
        public Enum Model { get; set; }
        public MeasuredValue MeasuredValue { get; set; }
        public string MeterNumber { get; set; }
        /// <summary>
        /// Left out of JSON because the node lists this point among its MeasurementPoints, so
        /// serializing it would loop back.
        /// </summary>
        [JsonIgnore]
        public IAddressNode AddressNode { get; set; }
        public LocationTypes Location { get; set; }
        public byte[] AesKey { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public bool MainMeter { get; set; }
        public string Comments { get; set; }
        public IMeasurementPoint MainMeasurementPoint { get; set; }
        public bool HasReads { get; set; }
        public bool HasReadErrors { get; set; }
        public bool HasReadEvent { get; set; }
        /// <summary>
        /// Reads are also left out of JSON, so a serialized point carries only the HasReads,
        /// HasReadErrors and HasReadEvent flags about them.
        /// </summary>
        [JsonIgnore]
        public ICollection<IRead> Reads { get; set; } = new List<IRead>();
        public List<WatermeterNumberError> Errors = new List<WatermeterNumberError>();

        private static byte[] _defaultAes = new byte[16];
        #endregion

        #region Constructors
        /// <summary>
        /// Replaces the List from the property initializer with an empty Collection. The route
        /// constructor chains here, so it also starts with no reads.
        /// </summary>
        public MeasurementPoint()
        {
            Reads = new Collection<IRead>();
        }


        public MeasurementPoint(Route route, IMeasurementPoint measurementPointToAdd, AddressNode addressNode) : this()
        {
            if (measurementPointToAdd == null) throw new ArgumentNullException(nameof(measurementPointToAdd));
            if (route == null) throw new ArgumentNullException(nameof(route));

            // Unlike AddressNode's parent, the owning node is required, and a null node throws.
            AddressNode = addressNode ?? throw new ArgumentNullException(nameof(addressNode));

            Name = measurementPointToAdd.Name;
            RadioNumber = measurementPointToAdd.RadioNumber;
            Type = measurementPointToAdd.Type;
            MeasuredValue = measurementPointToAdd.MeasuredValue;

            MeterNumber = measurementPointToAdd.MeterNumber;
            Location = measurementPointToAdd.Location;
            Model = measurementPointToAdd.Model;
            MainMeter = measurementPointToAdd.MainMeter;
            Comments = measurementPointToAdd.Comments;

            // The key array is assigned, not cloned, so the copy and the source share one byte
            // array.
            AesKey = measurementPointToAdd.AesKey;

            // Read state is not taken from the source, so each copy starts as never read.
            // MainMeasurementPoint is not copied either.
            HasReads = false;
            HasReadErrors = false;
            HasReadEvent = false;

            Latitude = measurementPointToAdd.Latitude;
            Longitude = measurementPointToAdd.Longitude;
        }
        #endregion


        #region Methods
        /// <summary>
        /// Maps a wM-Bus meter type to the measured value. Water and cold water meters both map to
        /// ColdWaterVolume, and any other type throws.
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
        /// Accepts either the enum name or its translated display name, trying the enum name first.
        /// No match yields Unknown. Matching is case-sensitive, and a null locationString
        /// throws ArgumentNullException from TryGetValue.
        /// </summary>
        private LocationTypes GetLocation(string locationString)
        {
            // Both dictionaries are rebuilt on every call. If two values translate to the same
            // label, ToDictionary throws ArgumentException.
            var types = Enum.GetValues(typeof(LocationTypes)).OfType<LocationTypes>().ToDictionary(e => e.ToString(), e => e);
            var typesNamesDictionary = Enum.GetValues(typeof(LocationTypes)).OfType<LocationTypes>().ToDictionary(e => LanguageManager.Current.GetString(e.ToString(), false), e => e);
            var type = LocationTypes.Unknown;
            // For example, the string Unknown matches the first dictionary by enum name. A
            // translated label is matched only by the second lookup.
            if (types.TryGetValue(locationString, out LocationTypes ret)) type = ret;
            else if (typesNamesDictionary.TryGetValue(locationString, out ret)) type = ret;

            return type;
        }
        #endregion
    }
}
