using System;
using AT.Models.Devices;
using Torroza.Models.Devices;
using Torroza.Models.Routes;

namespace Torroza.Import.Models
{
    public class PinDeviceType : IPinDeviceType
    {
        public Types Type { get; set; }
        /// <summary>
        /// Pin can be set from outside this class, and the constructor leaves it null.
        /// </summary>
        public byte[] Pin { get; set; }


        public PinDeviceType()
        {

        }
        public void Dispose()
        {

        }
    }
}
