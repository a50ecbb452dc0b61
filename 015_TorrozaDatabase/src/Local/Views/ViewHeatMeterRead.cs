/*
 * Holds one row of a heat meter read listing: volume, energy with its Unit text, flow and return
 * temperatures, two further volumes, flow, and client and manufacturer numbers. These sit beside
 * the address, measurement point, device and alarm columns shared by the read views. The heat
 * meter read type is kept as a nullable enum together with a separate name string. The location,
 * measured value, device type and read type are stored as integer ids and cast to enums in
 * getters.
 */
using System;
using AT.Models.Devices;
using AT.Models.Reads;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System.Data.Entity.Core.Objects.DataClasses;
using ReadTypes = Torroza.Models.Reads.ReadTypes;

namespace Torroza.Database.Local.Views
{
    public class ViewHeatMeterRead : IViewRead, IViewMeasurementPoint, IViewAddress
    {
        /// <summary>
        /// Nothing in this class derives HeatMeterReadTypeName from HeatMeterReadType, so the two
        /// can disagree if only one is set.
        /// </summary>
        public HeatMeterReadTypes? HeatMeterReadType { get; set; }
        public string HeatMeterReadTypeName { get; set; }
        public Decimal? Volume { get; set; }
        public Decimal? Energy { get; set; }
        public string Unit { get; set; }
        public Decimal? FlowTemperature { get; set; }
        public Decimal? ReturnTemperature { get; set; }
        public Decimal? Volume1 { get; set; }
        public Decimal? Volume2 { get; set; }
        public Decimal? Flow { get; set; }
        /// <summary>
        /// Client and manufacturer numbers are Int64, not text, so leading zeros are not kept.
        /// </summary>
        public Int64? ClientNumber { get; set; }
        public Int64? ManufacturerNumber { get; set; }
        public string Group { get; set; }
        public string Building { get; set; }
        public string Staircase { get; set; }
        public string Local { get; set; }
        public IAddressNode BuildingAddressNode { get; set; }
        public string AddressToSort { get; set; }
        public string GroupToSort { get; set; }
        public string MeasurementPointName { get; set; }
        public string MeasurementPointNameToSort { get; set; }
        public string Owner { get; set; }
        public Int32 LocationTypeId { get; set; }
        public LocationTypes LocationType { get { return (LocationTypes)this.LocationTypeId; } }
        public Int32 MeasuredValueId { get; set; }
        public MeasuredValue MeasuredValue { get { return (MeasuredValue)this.MeasuredValueId; } }
        public Int32 DeviceTypeId { get; set; }
        /// <summary>
        /// The cast accepts any integer, including ids with no defined member.
        /// </summary>
        public Types DeviceType { get { return (Types)this.DeviceTypeId; } }
        public Int32 ReadTypeId { get; set; }
        public ReadTypes ReadType { get { return (ReadTypes)this.ReadTypeId; } }
        public string Location { get; set; }
        public string Note { get; set; }
        public string MeasuredValueName { get; set; }
        public byte DeviceModel { get; set; }
        public string DeviceTypeName { get; set; }
        public Int32 RadioNumber { get; set; }
        public Guid Id { get; set; }
        public DateTime MeasuredDate { get; set; }
        public string ReadTypeName { get; set; }
        public EntityCollection<AlarmRead> AlarmReads { get; set; }
        public string Alarms { get; set; }
        public bool HasAnyAlarms { get; set; }
        public bool HasAlarmReverseFlow { get; set; }
        public bool HasAlarmDeviceRemoved { get; set; }
        public bool HasAlarmMagneticField { get; set; }
        public bool HasAlarmNoFlow { get; set; }
        public bool HasAlarmsStandingMeters { get; set; }
        public AddressNode AddressNode { get; set; }
        public Read Read { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
    }
}
