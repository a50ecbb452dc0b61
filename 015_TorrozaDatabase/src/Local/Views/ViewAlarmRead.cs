/*
 * Holds one row of an alarm read listing: alarm type and name, duration, count, volume, first and
 * last occurrence, and an active flag. These sit beside the address, measurement point, device and
 * alarm columns shared by the read views. Integer id columns are stored as they come and turned
 * into enums by casting in getters. Two further getters derive a TimeSpan and a localized yes/no
 * text from nullable columns; nothing else in the class computes or validates.
 */
using System;
using System.Text;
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
    public class ViewAlarmRead : IViewRead, IViewMeasurementPoint, IViewAddress
    {
        public AT.Models.Events.Types AlarmType { get; set; }
        public string AlarmTypeName { get; set; }
        /// <summary>
        /// Null seconds stay null; otherwise the seconds become a TimeSpan, so 3725 gives 1 hour, 2
        /// minutes and 5 seconds.
        /// </summary>
        public TimeSpan? Duration { get { return this.DurationTotalSeconds.HasValue ? TimeSpan.FromSeconds(this.DurationTotalSeconds.Value) : (TimeSpan?)null; } }
        public Int32? DurationTotalSeconds { get; set; }
        public Int32? Count { get; set; }
        public Decimal? Volume { get; set; }
        public DateTime? FirstOcurence { get; set; }
        public DateTime? LastOcurence { get; set; }
        public Guid? AlarmId { get; set; }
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
        /// The cast does not check the value: an id with no matching LocationTypes member still
        /// yields that number as an enum value. The same holds for the MeasuredValue, DeviceType
        /// and ReadType getters below.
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
        public AddressNode AddressNode { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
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
        public Read Read { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsStored { get; set; }
        /// <summary>
        /// Picks a resource key from the nullable flag: true reads "Yes", false "No" and null "ND".
        /// Each is looked up in LanguageManager.Current on every access, so the text follows
        /// whatever language is current at that moment.
        /// </summary>
        public String IsActiveString => (IsActive ?? null).HasValue ? ((IsActive ?? null).Value ? LanguageManager.Current.GetString("Yes", false) : LanguageManager.Current.GetString("No", false)) : LanguageManager.Current.GetString("ND", false);
    }
}
