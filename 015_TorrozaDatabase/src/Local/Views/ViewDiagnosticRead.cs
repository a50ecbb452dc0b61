/*
 * Holds one row of a diagnostic read listing: battery voltage, battery time left and battery work
 * time, Rssi, Afc, DeviceDate, ManufacturerCode, ErrorCode and ExternalTemperature, beside the
 * address, measurement point, device and alarm columns shared by the read views. Battery times
 * arrive as whole seconds and are exposed three ways through chained getters: raw seconds, a
 * TimeSpan built from them, and whole days taken from that TimeSpan. Id columns become enums by
 * unchecked casts.
 */
using System;
using AT.Models.Devices;
using AT.Models.Reads;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System.Data.Entity.Core.Objects.DataClasses;
using Torroza.Assets.Languages;
using ReadTypes = Torroza.Models.Reads.ReadTypes;
using Types = AT.Models.Devices.Types;

namespace Torroza.Database.Local.Views
{
    public class ViewDiagnosticRead : IViewRead, IViewMeasurementPoint, IViewAddress
    {
        public Guid Id { get; set; }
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
        /// <summary>
        /// Unchecked cast, as in the other id-backed getters: an undefined id still produces an
        /// enum value carrying that number.
        /// </summary>
        public LocationTypes LocationType { get { return (LocationTypes)this.LocationTypeId; } }
        public Int32 MeasuredValueId { get; set; }
        public MeasuredValue MeasuredValue { get { return (MeasuredValue)this.MeasuredValueId; } }
        public Int32 DeviceTypeId { get; set; }
        public Types DeviceType { get { return (Types)this.DeviceTypeId; } }
        public Int32 ReadTypeId { get; set; }
        public ReadTypes ReadType { get { return (ReadTypes)this.ReadTypeId; } }
        public string Location { get; set; }
        public string Note { get; set; }
        public string MeasuredValueName { get; set; }
        public byte DeviceModel { get; set; }
        public string DeviceTypeName { get; set; }
        public Int32 RadioNumber { get; set; }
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
        public IMeasurementPoint MeasurementPoint { get; set; }
        /// <summary>
        /// Truncates toward zero rather than rounding: 216000 seconds is 2.5 days and gives 2,
        /// while -129600 gives -1. A null in BatterySecondLeft passes through BatteryTimeLeft and
        /// comes out as null.
        /// </summary>
        public Int32? BatteryDaysLeft { get { return this.BatteryTimeLeft.HasValue ? (Int32)this.BatteryTimeLeft.Value.TotalDays : (Int32?)null; } }
        /// <summary>
        /// The Int64 seconds go to TimeSpan.FromSeconds, which throws OverflowException for values
        /// outside TimeSpan's range, so any getter in this chain can throw on an extreme stored
        /// value.
        /// </summary>
        public TimeSpan? BatteryTimeLeft { get { return this.BatterySecondLeft.HasValue ? TimeSpan.FromSeconds(this.BatterySecondLeft.Value) : (TimeSpan?)null; } }
        public Int64? BatterySecondLeft { get; set; }
        public DateTime? DeviceDate { get; set; }
        public string ManufacturerCode { get; set; }
        public Decimal? Afc { get; set; }
        public Int32? Rssi { get; set; }
        public Decimal? BatteryVoltage { get; set; }
        /// <summary>
        /// Same chain as the battery-left days, built on BatteryWorkSecond: 86399 seconds is just
        /// under one day and yields 0.
        /// </summary>
        public Int32? BatteryWorkDays { get { return this.BatteryWorkTime.HasValue ? (Int32)this.BatteryWorkTime.Value.TotalDays : (Int32?)null; } }
        public TimeSpan? BatteryWorkTime { get { return this.BatteryWorkSecond.HasValue ? TimeSpan.FromSeconds(this.BatteryWorkSecond.Value) : (TimeSpan?)null; } }
        public Int64? BatteryWorkSecond { get; set; }
        public Int32? ErrorCode { get; set; }
        public Read Read { get; set; }
        public Decimal? ExternalTemperature { get; set; }
    }
}
