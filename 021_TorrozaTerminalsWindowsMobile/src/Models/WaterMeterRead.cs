/*
 * Builds a water-meter reading from a base read and a parameter list, picking out forward volume,
 * reverse volume and device number by parameter type. A parameter that is missing or holds a value
 * of the wrong type is skipped rather than converted.
 */
using System;
using System.Collections.Generic;
using Torroza.Models.Reads;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Torroza.Terminals.WindowsMobile.Database;
using AT.Models.Parameters;

namespace Torroza.Terminals.WindowsMobile.Models
{
    using Types = AT.Models.Parameters.Types;
	/// <summary>
	/// Показания прибора учета воды.
	/// </summary>
	[ExcludeFromCodeCoverage]
	[Description("Показания прибора учета воды")]
	public class WaterMeterRead : ReadData, IWaterMeterRead
	{
		/// <summary>
		/// Объем (м3).
		/// </summary>
		public Decimal? Volume { get; set; }

		/// <summary>
		/// Реверсный объем.
		/// </summary>
		public Decimal? ReversVolume { get; set; }

		/// <summary>
		/// Номер при производстве.
		/// </summary>
		public String ManufacturerNumber { get; set; }

        /// <summary>
        /// ctor
        /// </summary>
		public WaterMeterRead(Torroza.Terminals.WindowsMobile.Models.Read read)
			: base(read)
		{ }

        /// <summary>
        /// ctor
        /// </summary>
        public WaterMeterRead(Torroza.Terminals.WindowsMobile.Models.Read read, IEnumerable<IParameter> parameters)
			: this(read)
		{
		    // The finder is disposed when this block ends, so all lookups must happen inside it.
		    using (var _finder = new Finder(parameters))
		    {
		        var _parameter = _finder.Find(Types.Volume);
		        // Each volume is set only when its parameter exists and holds a Decimal; otherwise
		        // it stays null, unlike the number below.
		        if (null != _parameter && _parameter.Value is Decimal)
		            Volume = GetValueM3(_parameter);
		        _parameter = _finder.Find(Types.ReverseVolume);
		        if (null != _parameter && _parameter.Value is Decimal)
		            ReversVolume = GetValueM3(_parameter);
		        _parameter = _finder.Find(Types.MeasurementDeviceNumber);
		        // A missing or non-string number becomes an empty string, so after this
		        // constructor ManufacturerNumber is never null.
		        if (null != _parameter && _parameter.Value is String)
		            ManufacturerNumber = (String)_parameter.Value;
		        else
		            ManufacturerNumber = String.Empty;
		    }
		}
    }
}
