/*
 * A parameter value tagged with its type, value type, unit, prefix, tariff, device number, billing
 * period, alarm type and device path. Dispose does nothing.
 */
using AT.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using System;

namespace Torroza.Import.Models
{
	class Parameter: IParameter
	{
		public AT.Models.Parameters.Types Type { get; set; }

		public object Value { get; set; }

		public ValueTypes ValueType { get; set; }

	    public Units? Unit { get; set; }

        public byte? DeviceNo { get; set; }

	    public byte? Tariff { get; set; }

	    public SiPrefixes? Prefix { get; set; }

        public BillingPeriodType? BillingPeriodType { get; set; }

	    public AT.Models.Events.Types? AlarmType { get; set; }

	    public string DevicePath { get; set; }

	    /// <summary>
	    /// Value must be set, because a null Value throws NullReferenceException here.
	    /// </summary>
	    public string ValueToString()
	    {
	        return Value.ToString();
	    }

	    public void Dispose()
	    { }
	}
}
