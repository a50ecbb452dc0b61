/*
 * Collects a device's diagnostic values from a read's parameter list: battery figures, device
 * date, error code, signal values and manufacturer code. The constructor looks up each parameter
 * type with a Finder and sets a field only when the value found has the expected runtime type;
 * otherwise the field stays null. IsSet then tells whether anything was found, and Read keeps the
 * diagnostic only in that case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Models.Parameters;
using DateTime = System.DateTime;
using Torroza.Models.Reads;


namespace Torroza.Terminals.Remote.Models
{
    public class DiagnosticRead : ReadData, IDiagnosticRead
    {
        public TimeSpan? BatteryTimeLeft { get; set; }
        public DateTime? DeviceDate { get; set; }

        public string ManufacturerCode { get; set; }
        public decimal? Afc { get; set; }
        public int? Rssi { get; set; }
        public decimal? BatteryVoltage { get; set; }
        public TimeSpan? BatteryWorkTime { get; set; }
        public int? ErrorCode { get; set; }

        public bool IsSet => BatteryTimeLeft != null || DeviceDate != null || ManufacturerCode != null || Afc != null || Rssi != null || BatteryVoltage != null || BatteryWorkTime != null || ErrorCode != null;

        public DiagnosticRead() { }

        public DiagnosticRead(Read read, IEnumerable<IParameter> parameters) : base(read)
        {
            // The parameters are copied into an array before they go to the Finder, which is
            // disposed when the lookups end.
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));

            using (var finder = new Finder(parameters.ToArray()))
            {
                var parameter = finder.Find(AT.Models.Parameters.Types.BatteryTimeLeft);
                if (parameter?.Value is TimeSpan)
                    BatteryTimeLeft = (TimeSpan)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.DeviceDate);
                if (parameter?.Value is DateTime)
                    DeviceDate = (DateTime)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.BatteryOneTime);
                if (parameter?.Value is decimal)
                    BatteryVoltage = (decimal)parameter.Value;

                // The BatteryTwoTime value is only a fallback and is used when BatteryOneTime gave
                // no decimal. For example, 3.6 from the first wins over 3.4 from the second.
                parameter = finder.Find(AT.Models.Parameters.Types.BatteryTwoTime);
                if (BatteryVoltage == null && parameter?.Value is decimal)
                    BatteryVoltage = (decimal)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.BatteryWorkTime);
                if (parameter?.Value is TimeSpan)
                    BatteryWorkTime = (TimeSpan)parameter.Value;

                parameter = finder.Find(AT.Models.Parameters.Types.ErrorCode);
                // Unlike the other checks, this one tests the declared ValueType rather than the
                // runtime type and then casts through decimal, so a numeric 12.0 becomes 12.
                if (parameter?.ValueType == ValueTypes.Numeric)
                    ErrorCode = (int)(decimal)parameter.Value;

                // Rssi is filled with the fraction cut off.
                parameter = finder.Find(AT.Models.Parameters.Types.Rssi);
                if (parameter?.Value is decimal?)
                {
                    var vifDirectionVector = (decimal?)parameter.Value;
                    // The int cast truncates toward zero, so -71.8 becomes -71.
                    Rssi = vifDirectionVector == null ? (int?)null : (int)vifDirectionVector.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.Afc);
                if (parameter?.Value is decimal?)
                    Afc = (decimal?)parameter.Value;

                // ManufacturerCode is filled when the parameter holds a string.
                parameter = finder.Find(AT.Models.Parameters.Types.ManufacturerCode);
                if (parameter?.Value is string)
                    ManufacturerCode = (string)parameter.Value;
            }
        }
    }
}
