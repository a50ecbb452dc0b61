/*
 * Heat-meter values attached to a read: read type, volumes, energy, flow and return temperatures,
 * flow and client and manufacturer numbers, each null when absent. Dispose only clears the link
 * back to the Read.
 */
using Torroza.Models.Reads;

namespace Torroza.Import.Models
{
	class HeatMeterRead: IHeatMeterRead
    {
        #region IRead
        #region Relationshipes

	    public IRead Read { get; set; }

        #endregion

        #endregion

        public void Dispose()
        {
            Read = null;
        }

        #region IHeatMeterRead

        #region Non-relationshipes

        public HeatMeterReadTypes? HeatMeterReadType { get; set; }

	    public decimal? Volume { get; set; }

	    public decimal? Energy { get; set; }

	    public decimal? FlowTemperature { get; set; }

	    public decimal? ReturnTemperature { get; set; }

	    public decimal? Volume1 { get; set; }

	    public decimal? Volume2 { get; set; }

	    public decimal? Flow { get; set; }

	    public long? ClientNumber { get; set; }

	    public long? ManufacturerNumber { get; set; }

	    #endregion

	    #endregion
	}
}
