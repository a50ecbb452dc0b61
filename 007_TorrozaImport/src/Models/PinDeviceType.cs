/*
 * Pairs a device type with its PIN bytes; Dispose does nothing.
 */
using System;
using Torroza.Models.Routes;
using AT.Models.Devices;


namespace Torroza.Import.Models
{ 
    public class PinDeviceType : IPinDeviceType
    {
        public Types Type { get; set; }
        public byte[] Pin { get; set; }

        public void Dispose()
        {
        }
    }
}
