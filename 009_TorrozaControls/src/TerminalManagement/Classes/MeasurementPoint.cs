/*
 * Data holder implementing IMeasurementPoint that ties a device's identity and key to its address
 * node, its reads and an optional main measurement point. Type, Model and RadioNumber can be set
 * only from inside this class, while every other property is freely writable by callers.
 */
using System;
using AT.Models.Devices;
using Torroza.Models.Reads;
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.Classes
{
    class MeasurementPoint : IMeasurementPoint
    {
        public Types Type 
        {
            get;
            private set;
        }
        public Enum Model 
        { 
            get; 
            private set;
        }
        public uint RadioNumber 
        { 
            get;
            private set;
        }
        public byte[] AesKey { get; set; }
        public string Name { get; set; }
        public MeasuredValue MeasuredValue { get; set; }
        public string MeterNumber { get; set; }
        public IAddressNode AddressNode { get; set; }
        public LocationTypes Location { get; set; }
        public bool MainMeter { get; set; }
        public string Comments { get; set; }
        public System.Collections.Generic.ICollection<IRead> Reads { get; set; }
        public IMeasurementPoint MainMeasurementPoint { get; set; }
    }
}
