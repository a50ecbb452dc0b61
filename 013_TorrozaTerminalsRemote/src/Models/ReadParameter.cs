/*
 * Wraps one device parameter as read data of a Read.
 */
using System;
using System.Globalization;
using AT.Models.Parameters;
using Torroza.Models.Reads;


namespace Torroza.Terminals.Remote.Models
{
    public class ReadParameter : ReadData, IReadParameter
    {
        public IParameter Parameter { get; set; }

        public ReadParameter() { }

        /// <summary>
        /// Rebuilds the parameter from its value as an invariant-culture string, using
        /// CreateParameter of its ValueType. It then copies tariff, device path, unit, prefix and
        /// billing period onto the new object.
        /// </summary>
        public ReadParameter(IParameter readParameter, Read read) : base(read)
        {
            Parameter = readParameter.ValueType.CreateParameter(readParameter.Type, Convert.ToString(readParameter.Value, CultureInfo.InvariantCulture), readParameter.DevicePath, readParameter.Tariff, readParameter.Prefix);
            Parameter.Tariff = readParameter.Tariff;
            Parameter.DevicePath = readParameter.DevicePath;
            Parameter.Unit = readParameter.Unit;
            Parameter.Prefix = readParameter.Prefix;
            Parameter.BillingPeriodType = readParameter.BillingPeriodType;
        }

        public ReadParameter(Read read, IParameter parameter) : base(read)
        {
            // Keeps the given object itself, without copying it.
            Parameter = parameter;
        }
    }
}
