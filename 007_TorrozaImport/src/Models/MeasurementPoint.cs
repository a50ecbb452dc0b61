/*
 * Models a measurement point with its radio number, device type, meter number, the address node it
 * belongs to, its reads, AES key, main-meter link and coordinates.
 */
using System;
using System.Collections.Generic;
using AT.Models.Devices;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System.Linq;


namespace Torroza.Import.Models
{ 
    public class MeasurementPoint : IMeasurementPoint
    {
        public int SourceId { get; set; }
        public string Name { get; set; }
        public uint RadioNumber { get; set; }
        public Types Type { get; set; }
        public MeasuredValue MeasuredValue { get; set; }
        /// <summary>
        /// External serial no
        /// </summary>
        public string MeterNumber { get; set; }

        /// <summary>
        /// Link to <see cref="AddressNode"/>
        /// </summary>
        public IAddressNode AddressNode { get; set; }

        public LocationTypes Location { get; set; }

        public ICollection<IRead> Reads { get; set; }
        public bool MainMeter { get; set; }
        public string Comments { get; set; }
        public byte[] AesKey { get; set; }
        public Enum Model { get; set; }
        public IMeasurementPoint MainMeasurementPoint { get; set; }

        /// <summary>
        /// Reads starts empty so that reads can be added immediately.
        /// </summary>
        public MeasurementPoint()
        {
            Reads = new List<IRead>();
        }

        /// <summary>
        /// Disposes the point's Read instances and only unlinks its address node.
        /// AddressNode.Dispose already disposes its points, so disposing the node from here would
        /// loop between the two. MainMeasurementPoint is left set.
        /// </summary>
        public void Dispose()
        {
            if (Reads != null)
            {
                Reads.ToList().ForEach(e => (e as Read)?.Dispose());
                Reads = null;
            }

            AddressNode = null;
        }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }
}
