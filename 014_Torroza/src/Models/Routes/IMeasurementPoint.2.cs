/*
 * Describes a metering point as an IWmbusDevice extended with a name, measured value, meter
 * number, address node and room location, plus its reads and an AES key byte array. MainMeter and
 * MainMeasurementPoint let one point refer to another. The file also defines LocationTypes, whose
 * Unknown member is zero and so is the enum's default value.
 */
using System.Collections.Generic;
using AT.Models.Devices;
using Torroza.Models.Reads;

namespace Torroza.Models.Routes
{
    public enum LocationTypes
    {
        Unknown = 0,
        Kitchen = 1,
        Bathroom = 2,
        Staircase = 3,
        Basement = 4,
        Other = 5,
        Toilet = 6,
        Well = 7
    }
    public interface IMeasurementPoint : IWmbusDevice
    {
        string Name { get; set; }
        MeasuredValue MeasuredValue { get; set; }
        string MeterNumber { get; set; }
        IAddressNode AddressNode { get; set; }
        LocationTypes Location { get; set; }

        bool MainMeter { get; set; }
        IMeasurementPoint MainMeasurementPoint { get; set;}

        /// <summary>
        /// additional comments
        /// </summary>
        string Comments { get; set; }

        ICollection<IRead> Reads { get; set; }

        byte[] AesKey { get; set; }
    }
}
