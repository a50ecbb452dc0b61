using System;
using AT.Models.Parameters;
using Torroza.Models.Reads;

namespace Torroza.Import.Models
{
    /// <summary>
    /// Odczyt diagnostyczny.
    /// </summary>
    public class DiagnosticRead : IDiagnosticRead
    {
        /// <summary>
        /// Główny obiekt odczytu.
        /// </summary>
        public IRead Read { get; set; }
        /// <summary>
        /// Czas urządzenia.
        /// </summary>
        public DateTime? DeviceTime { get; set; }
        /// <summary>
        /// Czas do wyczerpania baterii.
        /// </summary>
        public TimeSpan? BatteryTimeLeft { get; set; }
        /// <summary>
        /// Data urządzenia.
        /// </summary>
        public DateTime? DeviceDate { get; set; }
        /// <summary>
        /// Kod producenta.
        /// </summary>
        public string ManufacturerCode { get; set; }

        public decimal? Afc { get; set; }
        /// <summary>
        /// Moc sygnału.
        /// </summary>
        public int? Rssi { get; set; }
        /// <summary>
        /// Napięcie baterii.
        /// </summary>
        public decimal? BatteryVoltage { get; set; }


        /// <summary>
        /// Each value is nullable, so a field the read does not supply stays null rather than
        /// defaulting to zero.
        /// </summary>
        public TimeSpan? BatteryWorkTime { get; set; }

        public int? ErrorCode { get; set; }

        public IParameter[] AdditionalParameters { get; set; }

        /// <summary>
        /// Dispose only clears the Read reference. The other values stay as they are.
        /// </summary>
        public void Dispose()
        {
            Read = null;
        }
    }
}
