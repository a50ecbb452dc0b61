/*
 * Measurement-point fields of a view row: name with a sortable copy, owner, location, note,
 * measured value, device type and model, radio number, plus links to the address node and
 * measurement point.
 */
using System;
using AT.Models.Devices;
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Views
{
    public interface IViewMeasurementPoint
    {
        string MeasurementPointName { get; set; }
        string MeasurementPointNameToSort { get; set; }
        string Owner { get; set; }
        LocationTypes LocationType { get; }
        string Location { get; set; }
        string Note { get; set; }
        MeasuredValue MeasuredValue { get; }
        string MeasuredValueName { get; set; }
        AT.Models.Devices.Types DeviceType { get; }
        byte DeviceModel { get; set; }
        string DeviceTypeName { get; set; }
        Int32 RadioNumber { get; set; }

        Local.AddressNode AddressNode { get; set; }
        IMeasurementPoint MeasurementPoint { get; set; }
    }
}
