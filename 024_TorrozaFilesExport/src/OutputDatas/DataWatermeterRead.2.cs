using System;

namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One row of a water meter reads export. Volume and the per-month fields are all held here.
    /// </summary>
    public class DataWatermeterRead : IExportData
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

        /// <summary>
        /// Rodzaj medium
        /// </summary>
        public string MediumType;

        /// <summary>
        /// Numer licznika
        /// </summary>
        public string MeterNumber;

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
        /// Several volumes for one row, next to the single Volume field.
        /// </summary>
        public string[] Volumes;

        /// <summary>
        /// Zazwyczaj wskazanie licznika m^3
        /// </summary>
        public string ReverseVolume;

        /// <summary>
        /// Alarm text of the read.
        /// </summary>
        public string Alarms;

        /// <summary>
        /// Months, stored next to Volumes.
        /// </summary>
        public DateTime[] Months;

        #endregion Reads Data
    }
}
