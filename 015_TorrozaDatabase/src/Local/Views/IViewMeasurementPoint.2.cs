/*
 * Describes a measurement point for display: its name and sort key, owner, location, measured
 * value, device type and model, radio module index, and links back to its address node and model
 * object. Location type, measured value and device type are read-only.
 */
using System;
using AT.Models.Devices;
using Torroza.Models.Routes;

namespace Torroza.Database.Local.Views
{
    public interface IViewMeasurementPoint
    {
        String MeasurementPointName { get; set; }
        String MeasurementPointNameToSort { get; set; }
        String Owner { get; set; } //Собственник
        LocationTypes LocationType { get; }//тип местонахождения 
        String Location { get; set; } //полный адрес
        String Note { get; set; }
        MeasuredValue MeasuredValue { get; }
        String MeasuredValueName { get; set; }
        Types DeviceType { get; }
        byte DeviceModel { get; set; }
        String DeviceTypeName { get; set; }
        Int32 RadioNumber { get; set; }//Индекс радиомодуля
        AddressNode AddressNode { get; set; }
        IMeasurementPoint MeasurementPoint { get; set; }
    }
}
