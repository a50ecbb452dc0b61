/*
 * Holds the optional values of one heating or cooling meter reading: volumes, energy and its unit,
 * supply and return temperatures, flow and meter numbers. It is tied to its parent read through
 * the base constructor, and ReadHeatMeter fills it from a data row.
 */
using Torroza.Models.Reads;

namespace Torroza.Terminals.Android.Models
{
	public class HeatMeterRead : ReadData, IHeatMeterRead
	{
		public HeatMeterReadTypes? HeatMeterReadType { get; set; }
		public decimal? Volume { get; set; }
		public decimal? Energy { get; set; }
		public string Unit { get; set; }
		public decimal? FlowTemperature { get; set; }
		public decimal? ReturnTemperature { get; set; }
		public decimal? Volume1 { get; set; }
		public decimal? Volume2 { get; set; }
		public decimal? Flow { get; set; }
		public long? ClientNumber { get; set; }
		public long? ManufacturerNumber { get; set; }

		/// <summary>
		/// The parent read is handed to ReadData. ReadHeatMeter passes itself here before it sets
		/// its own Data collection.
		/// </summary>
		public HeatMeterRead(IRead read) : base(read) { }
	}
}
