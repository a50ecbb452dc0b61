namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One row of a heat meter reads export. Measured values are kept as strings.
    /// </summary>
    public class DataHeatmeterRead : IExportData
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
        /// Data odczytu lub wygenerowania
        /// </summary>
        public string ReadDate;

        /// <summary>
        /// Rodzaj odczytu (Mobilny / Stacjonarny)
        /// </summary>
        public string ReadType;

        /// <summary>
        /// Objętość
        /// </summary>
        public string Volume;

        /// <summary>
        /// Energia
        /// </summary>
        public string Energy;

        /// <summary>
        /// Temperatura zasilania
        /// </summary>
        public string FlowTemperature;

        /// <summary>
        /// Temperatura powrotu
        /// </summary>
        public string ReaturnTemperature;

        /// <summary>
        /// Objętość 1
        /// </summary>
        public string Volume1;

        /// <summary>
        /// Objętość 2
        /// </summary>
        public string Volume2;

        /// <summary>
        /// Przepływ
        /// </summary>
        public string Flow;

        /// <summary>
        /// Numer klienta
        /// </summary>
        public string ClientNumber;

        /// <summary>
        /// Alarm text and manufacturer number of the read.
        /// </summary>
        public string Alarms;
        public string ManufacturerNumber;
        #endregion Reads Data
    }
}
