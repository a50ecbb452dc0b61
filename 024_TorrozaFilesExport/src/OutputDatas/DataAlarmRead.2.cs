namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One row of an alarm export, holding the device labels, transponder and alarm occurrence
    /// data.
    /// </summary>
    public class DataAlarmRead : IExportData
    {
        #region Device Data

        /// <summary>
        /// Etykieta grupująca licznik
        /// </summary>
        public string Group;

        /// <summary>
        /// Etykieta budynku
        /// </summary>
        public string Building;

        /// <summary>
        /// Etykieta klatki schodowej
        /// </summary>
        public string Staircase;

        /// <summary>
        /// Etykieta lokalu
        /// </summary>
        public string Local;

        /// <summary>
        /// Eetykieta adresu
        /// </summary>
        public string Address;

        /// <summary>
        /// Właściciel
        /// </summary>
        public string Owner;

        /// <summary>
        /// Etykieta lokalizacji
        /// </summary>
        public string Location;

        /// <summary>
        /// Notatka do obiektu
        /// </summary>
        public string Note;

        /// <summary>
        /// Nazwa obiektu
        /// </summary>
        public string Name;

        /// <summary>
        /// Rodzaj urządzenia (np. Woda zimna)
        /// </summary>
        public string DeviceType;

        #endregion Device Data

        #region Transponder Data

        /// <summary>
        /// Numer modułu radiowego nadajnika
        /// </summary>
        public uint RadioNumber;

        #endregion Transponder Data

        #region Reads Data

        /// <summary>
        /// Znacznik numeru porządkowego
        /// </summary>
        public int OrderNumber;

        /// <summary>
        /// Nazwa typu alarmu
        /// </summary>
        public string AlarmTypeName { get; set; }

        /// <summary>
        /// Data odczytu lub wygenerowania
        /// </summary>
        public string ReadDate;

        /// <summary>
        /// Rodzaj odczytu (Mobilny / Stacjonarny)
        /// </summary>
        public string ReadType;

        /// <summary>
        /// Czas trwania
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// Ilość wystąpień alarmu
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// Objętość zużytej wody z początkiem trwania alarmu
        /// </summary>
        public decimal? Volume { get; set; }

        /// <summary>
        /// Data pierwszego wystąpienia alarmu
        /// </summary>
        public string FirstOcurence { get; set; }

        /// <summary>
        /// Data ostatniego wystąpienia alarmu
        /// </summary>
        public string LastOcurence { get; set; }

        /// <summary>
        /// Czy alarm występuje aktualnie
        /// </summary>
        public string IsActiveString { get; set; }
        /// <summary>
        /// Nullable, so an unknown stored state stays distinct from false.
        /// </summary>
        public bool? IsStored { get; set; }
        #endregion Reads Data
    }
}
