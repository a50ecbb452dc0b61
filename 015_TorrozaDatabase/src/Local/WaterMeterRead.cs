/*
 * Water meter read entity that exposes its volumes, manufacturer number and parent Read through
 * IWaterMeterRead as read-only. Every interface setter throws NotSupportedException, so writes
 * must go through the public properties.
 */
using System;
using Torroza.Assets;
using Torroza.Models.Reads;

namespace Torroza.Database.Local
{
    public class WaterMeterRead : IWaterMeterRead
    {
        decimal? IWaterMeterRead.Volume
        {
            get { return Volume; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The interface's ReversVolume maps onto the entity's ReverseVolume.
        /// </summary>
        decimal? IWaterMeterRead.ReversVolume
        {
            get { return ReverseVolume; }
            set { throw new NotSupportedException(); }
        }

      
        string IWaterMeterRead.ManufacturerNumber
        {
            get { return ManufacturerNumber; }
            set { throw new NotSupportedException(); }
        }


        IRead IReadData.Read
        {
            get { return Read; }
            set { throw new NotSupportedException(); }
        }


        public decimal? Volume { get; set; }


        public decimal? ReverseVolume { get; set; }


        /// <summary>
        /// Key of the owning Read, paired with the Read navigation property below.
        /// </summary>
        public Guid Read_Id { get; set; }


        public string ManufacturerNumber { get; set; }


        public virtual Read Read { get; set; }
    }
}
