/*
 * Holds the diagnostic values of one read (battery, device date, manufacturer code, AFC, RSSI,
 * error code) as nullable properties that stay null until known. It is built either empty, with
 * callers setting properties directly, or from a parameter list, in which case a Finder picks out
 * matching parameters by type. IsSet reports whether any value was filled.
 */
using System;
using System.Collections.Generic;
using AT.Models.Parameters;
using Torroza.Models.Reads;
using DateTime = System.DateTime;

namespace Torroza.Terminals.Android.Models
{
    public class DiagnosticRead : ReadData, IDiagnosticRead
    {
        /// <summary>
        /// True as soon as any one of the eight diagnostic properties holds a value, so a read
        /// built by the empty constructor reports false until a caller sets at least one of them.
        /// </summary>
        public bool IsSet
        {
            get
            {
                return BatteryTimeLeft.HasValue ||
                       DeviceDate.HasValue || ManufacturerCode != null ||
                       Afc.HasValue || Rssi.HasValue || BatteryVoltage.HasValue ||
                       BatteryWorkTime.HasValue || ErrorCode.HasValue;
            }
        }

        /// <summary>
        /// Остаток заряда батареи (в днях)
        /// </summary>
        public TimeSpan? BatteryTimeLeft { get; set; }
        /// <summary>
        /// Дата устройства
        /// </summary>
        public DateTime? DeviceDate { get; set; }
        /// <summary>
        /// Код производителя
        /// </summary>
        public string ManufacturerCode { get; set; }
        /// <summary>
        /// AFC
        /// </summary>
        public decimal? Afc { get; set; }
        /// <summary>
        /// RSSI
        /// </summary>
        public int? Rssi { get; set; }
        /// <summary>
        /// Напряжение батареи
        /// </summary>
        public decimal? BatteryVoltage { get; set; }
        /// <summary>
        /// Наработка батареи
        /// </summary>
        public TimeSpan? BatteryWorkTime { get; set; }
        /// <summary>
        /// Код ошибки
        /// </summary>
        public int? ErrorCode { get; set; }

        /// <summary>
        /// Leaves every diagnostic property null, so the caller must fill the ones it has, as
        /// ReadHeatCostAllocator does with Afc, Rssi, ManufacturerCode and ErrorCode.
        /// </summary>
        public DiagnosticRead(IRead read) : base(read)
        {
        }

        /// <summary>
        /// Only five properties are taken from the parameter list; ManufacturerCode, Afc and Rssi
        /// stay null here.
        /// </summary>
        public DiagnosticRead(IRead read, IEnumerable<IParameter> parameters) : base(read)
        {
            // The finder is disposed when the block ends, so all lookups must happen inside it.
            using (var finder = new Finder(parameters))
            {
                IParameter parameter;
                parameter = finder.Find(AT.Models.Parameters.Types.BatteryTimeLeft);
                // A parameter is used only if it exists and its boxed value has exactly the
                // expected type; one stored as another type, say an int for a TimeSpan, is skipped
                // silently and the property stays null.
                if (parameter != null && parameter.Value is TimeSpan)
                {
                    BatteryTimeLeft = (TimeSpan)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.DeviceDate);
                if (parameter != null && parameter.Value is DateTime)
                {
                    DeviceDate = (DateTime)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.BatteryVoltage);
                if (parameter != null && parameter.Value is decimal)
                {
                    BatteryVoltage = (decimal)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.BatteryWorkTime);
                if (parameter != null && parameter.Value is TimeSpan)
                {
                    BatteryWorkTime = (TimeSpan)parameter.Value;
                }

                parameter = finder.Find(AT.Models.Parameters.Types.ErrorCode);
                // The code arrives as uint and is cast to int without a range check, so in the
                // default unchecked context values above int.MaxValue wrap to negatives, e.g.
                // 4294967295 becomes -1.
                if (parameter != null && parameter.Value is uint)
                {
                    ErrorCode = (int)(uint)parameter.Value;
                }
            }
        }
    }
}
