/*
 * Holds one row of a gas meter read listing: volume, corrected volume, energy and two tariff
 * volumes, all nullable, beside the address, measurement point, device and alarm columns shared by
 * the read views. Every property is a plain auto-property except the four enum getters, which cast
 * the stored integer ids on each access.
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
    public class ViewGasMeterRead : IViewRead, IViewMeasurementPoint, IViewAddress
    {
        /// <summary>
        /// Each reading column is nullable, so a missing value stays distinct from a stored zero.
        /// </summary>
        public Decimal? Volume { get; set; }
        public Decimal? VolumeCorrected { get; set; }
        public Decimal? Energy { get; set; }
        public Decimal? VolumeTariff1 { get; set; }
        public Decimal? VolumeTariff2 { get; set; }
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
        /// With no alias for Types in this file, the name resolves through the imported namespaces.
        /// The cast does not check that DeviceTypeId names a defined member.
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
        /// <summary>
        /// These flags are plain settable values, kept separately from AlarmReads and the Alarms
        /// text; nothing here derives one from the others.
        /// </summary>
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
