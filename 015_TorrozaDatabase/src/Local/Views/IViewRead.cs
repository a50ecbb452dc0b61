/*
 * Combines the measurement-point and address views with read fields: the read's Id and entity,
 * measurement date, read type, alarm records and per-alarm flags.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using Torroza.Models.Reads;

namespace Torroza.Database.Local.Views
{
    public interface IViewRead : IViewMeasurementPoint, IViewAddress
    {
        Guid Id { get; set; }
        Local.Read Read { get; set; }
        DateTime MeasuredDate { get; set; }
        Int32 ReadTypeId { get; set; }
        Int32 MeasuredValueId { get; set; }

        /// <summary>
        /// ReadType, like LocationType and DeviceType in the parent view, is get-only, while the
        /// matching id and name properties are settable.
        /// </summary>
        ReadTypes ReadType { get; }
        string ReadTypeName { get; set; }
        Int32 DeviceTypeId { get; set; }
        EntityCollection<AlarmRead> AlarmReads { get; set; }
        string Alarms { get; set; }
        bool HasAnyAlarms { get; set; }
        bool HasAlarmReverseFlow { get; set; }
        bool HasAlarmDeviceRemoved { get; set; }
        bool HasAlarmMagneticField { get; set; }
        bool HasAlarmNoFlow { get; set; }
        bool HasAlarmsStandingMeters { get; set; }
    }
}
