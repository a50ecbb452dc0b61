/*
 * Collects device diagnostics from a reading's parameter list. The constructor looks up each
 * parameter type through a Finder built over an array copy of the list. It keeps a value only when
 * it passes a type check, so a missing or differently typed parameter leaves its property null.
 * IsSet then tells whether any of the eight diagnostic properties received a value.
 */
namespace Torroza.Terminals.WindowsMobile.Models
{
    using Torroza.Models.Reads;
    using System;
    using DateTime = System.DateTime;
    using System.Collections.Generic;
    using System.Linq;
    using AT.Models.Parameters;

    public class DiagnosticRead : ReadData, IDiagnosticRead
    {
        #region Public Properties

        public bool IsSet
        {
            get
            {
                return BatteryTimeLeft != null
                    || DeviceDate != null
                    || ManufacturerCode != null
                    || Afc != null
                    || Rssi != null
                    || BatteryVoltage != null
                    || BatteryWorkTime != null
                    || ErrorCode != null;
            }
        }

        public TimeSpan? BatteryTimeLeft { get; set; }

        public DateTime? DeviceDate { get; set; }

        public string ManufacturerCode { get; set; }

        public decimal? Afc { get; set; }

        public int? Rssi { get; set; }

        public decimal? BatteryVoltage { get; set; }

        public TimeSpan? BatteryWorkTime { get; set; }

        public int? ErrorCode { get; set; }

        #endregion

        #region Public Constructors

        public DiagnosticRead(Read read, IEnumerable<IParameter> parameters) : base(read)
        {
            // A null list is rejected. An empty list passes and gives a read whose IsSet is false.
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            // The Finder is disposed when this block ends, after all lookups are done.
            using (var finder = new Finder(parameters.ToArray()))
            {
                var parameter = finder.Find(Types.BatteryTimeLeft);
                if (parameter != null
                    && parameter.Value is TimeSpan)
                {
                    BatteryTimeLeft = (TimeSpan)parameter.Value;
                }

                parameter = finder.Find(Types.DeviceDate);
                if (parameter != null
                    && parameter.Value is DateTime)
                {
                    DeviceDate = (DateTime)parameter.Value;
                }

                parameter = finder.Find(Types.BatteryVoltage);
                if (parameter != null
                    && parameter.Value is decimal)
                {
                    BatteryVoltage = (decimal)parameter.Value;
                }
                // VoltageBeforeFrameSent fills BatteryVoltage only as a fallback, when no
                // BatteryVoltage parameter supplied a decimal. A direct BatteryVoltage value
                // always wins.
                parameter = finder.Find(Types.VoltageBeforeFrameSent);
                if (!BatteryVoltage.HasValue
                    && parameter != null
                    && parameter.Value is decimal)
                {
                    BatteryVoltage = (decimal)parameter.Value;
                }

                parameter = finder.Find(Types.BatteryWorkTime);
                if (parameter != null
                    && parameter.Value is TimeSpan)
                {
                    BatteryWorkTime = (TimeSpan)parameter.Value;
                }

                // ErrorCode checks the ValueTypes flag instead of the runtime type, so a Numeric
                // parameter must hold a boxed decimal for the unboxing to succeed. The cast to int
                // then truncates, so 12.7 gives 12.
                parameter = finder.Find(Types.ErrorCode);
                if (parameter != null
                    && parameter.ValueType == ValueTypes.Numeric)
                {
                    ErrorCode = (int)(decimal)parameter.Value;
                }

                // A boxed decimal passes the decimal? test and a null value does not. The
                // conversion to int truncates toward zero, so -87.6 becomes -87.
                parameter = finder.Find(Types.Rssi);
                if (parameter != null
                    && parameter.Value is decimal?)
                {
                    decimal? value = (decimal?)parameter.Value;
                    Rssi = value.HasValue ? (int?)value.Value : null;
                }

                // Afc keeps the full decimal value with no conversion.
                parameter = finder.Find(Types.Afc);
                if (parameter != null
                    && parameter.Value is decimal?)
                {
                    Afc = (decimal?)parameter.Value;
                }

                parameter = finder.Find(Types.ManufacturerCode);
                if (parameter != null
                    && parameter.Value is string)
                {
                    ManufacturerCode = (string)parameter.Value;
                }
            }
        }

        #endregion
    }
}
