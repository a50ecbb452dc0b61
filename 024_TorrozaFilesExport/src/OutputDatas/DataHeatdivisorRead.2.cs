namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One row of a heat cost allocator reads export.
    /// </summary>
    public class DataHeatdivisorRead : IExportData
    {
        #region Device Data

        /// <summary>
        /// Znacznik numeru porządkowego
        /// </summary>
        public int OrderNumber;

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
        /// Data odczytu bądź wygenerowania
        /// </summary>
        public string ReadDate;

        /// <summary>
        /// Rodzaj odczytu (Mobilny / Stacjonarny)
        /// </summary>
        public string ReadType;

        /// <summary>
        /// Data zdjęcia plomby
        /// </summary>
        public string SealRemovalDateTime;

        /// <summary>
        /// Wskazanie
        /// </summary>
        public string Indication;

        /// <summary>
        /// Data rozpoczęcia obecnego okresu rozliczeniowego
        /// </summary>
        public string AccountingPeriodStartDate;

        /// <summary>
        /// Temperatura średnia bieżąca
        /// </summary>
        public string AverageCurrentTemperature;

        /// <summary>
        /// Typ okresu rozliczeniowego
        /// </summary>
        public string AccountingPeriodType;

        /// <summary>
        /// Wskazanie w poprzednim okresie rozliczeniowym
        /// </summary>
        public string PreviousAccountingPeriodIndication;

        /// <summary>
        /// Temperatura średnia w poprzednim okresie rozliczeniowym
        /// </summary>
        public string PreviousAccountingPeriodAverageTemperature;

        /// <summary>
        /// Alarm text of the read.
        /// </summary>
        public string Alarms;

        #endregion Reads Data
    }
}
