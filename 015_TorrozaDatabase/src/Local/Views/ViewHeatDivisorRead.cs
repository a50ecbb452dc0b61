/*
 * Holds one row of a heat divisor read listing: the current indication and average temperature,
 * and the previous period's indication and average temperature. It also carries the accounting
 * period start and type and a seal removal time, beside the address, measurement point and device
 * columns shared by the read views. The accounting period type is stored as an integer id and cast
 * to BillingPeriodType on read. That enum's name is in turn used as a resource key to produce
 * display text.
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
    public class ViewHeatDivisorRead : IViewRead, IViewMeasurementPoint, IViewAddress
    {
        public DateTime? SealRemovalDateTime { get; set; }
        public Int32? Indication { get; set; }
        public DateTime? AccountingPeriodStartDate { get; set; }
        /// <summary>
        /// Temperatures here are Double while the indications are Int32, unlike the Decimal
        /// readings of the meter views.
        /// </summary>
        public Double? AverageCurrentTemperature { get; set; }
        public Int32 AccountingPeriodTypeId { get; set; }
        /// <summary>
        /// No range check: an id with no BillingPeriodType member is still returned as an enum
        /// value holding that number.
        /// </summary>
        public BillingPeriodType AccountingPeriodType { get { return (BillingPeriodType)this.AccountingPeriodTypeId; } }
        public Int32? PreviousAccountingPeriodIndication { get; set; }
        public Double? PreviousAccountingPeriodAverageTemperature { get; set; }
        /// <summary>
        /// Looks up the enum name in LanguageManager.Current on every access. For an undefined id,
        /// ToString yields digits, so an id of 7 with no member looks up the key "7".
        /// </summary>
        public String AccountingPeriodTypeName { get { return LanguageManager.Current.GetString(AccountingPeriodType.ToString(), false); } }
        public Read Read { get; set; }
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
        public IMeasurementPoint MeasurementPoint { get; set; }
    }
}
