/*
 * Describes one device parameter: its type, name, value and value type, unit with SI prefix,
 * device number, tariff, billing period, alarm type and device path.
 */
using System;
using AT.Models.Reads;
using AT.Models.Parameters;
using AT.Models.Events;


namespace Torroza.Import.Models
{
    internal class Parameter : IParameter
    {
        /// <inheritdoc/>
        public AT.Models.Parameters.Types Type { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public string ValueName { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public object Value { get; set; }

        /// <inheritdoc/>
        public ValueTypes ValueType { get; set; }

        /// <inheritdoc cref="IParameter" />
        public Units? Unit { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public byte? DeviceNo { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public byte? Tariff { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public SiPrefixes? Prefix { get; set; }

        /// <inheritdoc cref="IParameter"/>
        public BillingPeriodType? BillingPeriodType { get; set; }

        /// <inheritdoc cref="IParameter" />
        public AT.Models.Events.Types? AlarmType { get; set; }
     
        public string DevicePath { get; set; }

        /// <summary>
        /// Value must not be null, because calling ToString on null throws NullReferenceException.
        /// </summary>
        public string ValueToString() => Value.ToString();

        /// <summary>
        /// Does nothing; the parameter holds no resources that need releasing.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
