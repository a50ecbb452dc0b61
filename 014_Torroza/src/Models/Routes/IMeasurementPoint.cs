/*
 * Describes a metering point that extends IWmbusDevice, belongs to one address node, keeps its
 * reads, and can point to another point through MainMeasurementPoint next to the MainMeter flag.
 */
using AT.Models.Devices;
using Torroza.Models.Reads;
using System.Collections.Generic;

namespace Torroza.Models.Routes
{
    public interface IMeasurementPoint : IWmbusDevice
    {
        string Name { get; set; }

        MeasuredValue MeasuredValue { get; set; }
        string MeterNumber { get; set; }
        IAddressNode AddressNode { get; set; }
        /// <summary>
        /// Unknown is zero in LocationTypes, so it is the default value.
        /// </summary>
        LocationTypes Location { get; set; }
        bool MainMeter { get; set; }
        IMeasurementPoint MainMeasurementPoint { get; set; }
        string Comments { get; set; }

        ICollection<IRead> Reads { get; set; }
        decimal? Latitude { get; set; }
        decimal? Longitude { get; set; }
    }
}
