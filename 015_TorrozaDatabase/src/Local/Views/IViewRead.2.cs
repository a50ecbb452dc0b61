/*
 * Extends the measurement point and address views with a single read. It adds the read's id, date,
 * type and measured value ids, display names, linked alarm records, and one flag per alarm kind,
 * including the standing-meters flag. ReadType is read-only, while ReadTypeId is settable.
 */
using System;
using System.Data.Entity.Core.Objects.DataClasses;
using Torroza.Models.Reads;

namespace Torroza.Database.Local.Views
{
    public interface IViewRead : IViewMeasurementPoint, IViewAddress
    {
        Guid Id { get; set; }
        Read Read { get; set; }
        DateTime MeasuredDate { get; set; }
        int ReadTypeId { get; set; }
        int MeasuredValueId { get; set; }
        ReadTypes ReadType { get; }
        String ReadTypeName { get; set; }
        Int32 DeviceTypeId { get; set; }
        EntityCollection<AlarmRead> AlarmReads { get; set; }
        String Alarms { get; set; }
        Boolean HasAnyAlarms { get; set; }
        Boolean HasAlarmReverseFlow { get; set; }
        Boolean HasAlarmDeviceRemoved { get; set; }
        Boolean HasAlarmMagneticField { get; set; }
        Boolean HasAlarmNoFlow { get; set; }
        Boolean HasAlarmsStandingMeters { get; set; }
    }
}
