/*
 * An imported measurement point with its device details, its address node and its reads. The
 * constructor starts with an empty read list. Dispose disposes reads of the concrete Read type,
 * which clears their data and back-links, then drops the read list and the address link.
 * MainMeasurementPoint and the other fields are left as they are.
 */
using AT.Models.Devices;
using Torroza.Models.Reads;
using Torroza.Models.Routes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torroza.Import.Models
{
    public class MeasurementPoint : IMeasurementPoint
    {
        #region IMeasurementPoint

        #region Non-relationshipes

        public int SourceId { get; set; }

        public string Name { get; set; }

        public uint RadioNumber { get; set; }

        public Types Type { get; set; }

        public MeasuredValue MeasuredValue { get; set; }

        public string MeterNumber { get; set; }

        #endregion

        #region Relationshipes

        public IAddressNode AddressNode { get; set; }

        public LocationTypes Location { get; set; }

        public ICollection<IRead> Reads { get; set; }

        #endregion

        #endregion

        #region IWmbusDevice

        #region Non-relationshipes

        public bool MainMeter { get; set; }

	    public string Comments { get; set; }

	    public byte[] AesKey { get; set; }

	    public Enum Model { get; set; }

	    #endregion

	    #region Relationshipes

	    public IMeasurementPoint MainMeasurementPoint { get; set; }

        #endregion

        #endregion

        #region Constructors

        public MeasurementPoint()
        {
            Reads = new List<IRead>();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (Reads != null)
            {
                // Reads is copied with ToList before the walk. Reads of other IRead types are
                // dropped without being disposed.
                Reads.ToList().ForEach(e =>
                {
                    if (e is Read)
                    {
                        (e as Read).Dispose();
                    }
                });
                Reads = null;
            }
            AddressNode = null;
        }

        #endregion
    }
}
