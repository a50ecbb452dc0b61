/*
 * Water-meter values attached to a read: volume and reverse volume, both nullable, and the
 * manufacturer number as text. Dispose only clears the link back to the Read.
 */
using Torroza.Models.Reads;
using System;

namespace Torroza.Import.Models
{
    class WaterMeterRead: IWaterMeterRead
	{
	    #region IRead

	    #region Relationshipes

	    public IRead Read { get; set; }

	    #endregion 

        #endregion

        #region IWaterMeterRead

        #region Non-relationshipes

        public decimal? Volume { set; get; }
        
        public decimal? ReversVolume { set; get; }
        
        public string ManufacturerNumber { set; get; }

        #endregion

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Read = null;
        }

        #endregion
    }
}
