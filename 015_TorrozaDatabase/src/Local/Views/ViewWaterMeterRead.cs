/*
 * Holds one row of a water meter read listing: meter number, volume and reverse volume, per-month
 * last reads as both a list and an array, and alarm details. These sit beside the address,
 * measurement point, device and alarm columns shared by the read views. It adds a
 * meter-number-mismatch alarm flag the other views lack and implements IDisposable to release the
 * lists and object references a row holds. Dispose empties the two lists before nulling them and
 * clears each reference property; the value columns keep their values.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices;
using AT.Models.Reads;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System.Data.Entity.Core.Objects.DataClasses;
using ReadTypes = Torroza.Models.Reads.ReadTypes;

namespace Torroza.Database.Local.Views
{
    public class ViewWaterMeterRead : IViewRead, IViewMeasurementPoint, IViewAddress, IDisposable
    {
        public string WatermeterNumber { get; set; }
        public string WatermeterNumberToSort { get; set; }
        public Decimal? Volume { get; set; }
        public Decimal? ReverseVolume { get; set; }
        public List<LastReadInMonth> LastMonthReadsList { get; set; }
        /// <summary>
        /// Kept independently of LastMonthReadsList: nothing here builds one from the other, and
        /// Dispose leaves this array in place.
        /// </summary>
        public Nullable<Decimal>[] LastMonthReads { get; set; }
        public List<ViewAlarm> AlarmDetails { get; set; }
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
        public bool HasAlarmsStandingMeters { get; set; }
        public bool HasAlarmNoFlow { get; set; }
        public bool HasAlarmMeterNumberMismatch { get; set; }
        public AddressNode AddressNode { get; set; }
        public Read Read { get; set; }
        public IMeasurementPoint MeasurementPoint { get; set; }
        /// <summary>
        /// A second call finds the lists already null and only assigns null to the references
        /// again, so repeated calls change nothing further.
        /// </summary>
        public void Dispose()
        {
            // Clear empties the list object itself, so any other holder of the same list instance
            // also sees it empty after Dispose, not only this row.
            if (AlarmDetails != null)
            {
                AlarmDetails.Clear();
                AlarmDetails = null;
            }
            if (LastMonthReadsList != null)
            {
                LastMonthReadsList.Clear();
                LastMonthReadsList = null;
            }
            // The address, measurement point, read and building node are only unlinked from this
            // row, never disposed or cleared, so the objects themselves stay intact for anything
            // else that holds them.
            this.AddressNode = null;
            if (AlarmReads != null)
            {
                // Only the reference is dropped: clearing an EntityCollection would also remove the
                // alarms from the entity that owns it, not just from this row.
                this.AlarmReads = null;
            }
            this.MeasurementPoint = null;
            this.Read = null;
            this.BuildingAddressNode = null;
        }
    }
}
