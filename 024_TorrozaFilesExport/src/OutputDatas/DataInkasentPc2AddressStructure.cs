namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// One row of the address structure export. It has no read values beyond device description
    /// fields.
    /// </summary>
    public class DataInkasentPc2AddressStructure : IExportData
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
        /// Właściciel
        /// </summary>
        public string Owner;

        #endregion Device Data

        #region Transponder Data

        /// <summary>
        /// Numer modułu radiowego nadajnika
        /// </summary>
        public uint RadioNumber;

        /// <summary> 
        /// Typ medium
        /// </summary>
        public int MeterType;
        #endregion Transponder Data

        #region Reads Data

        /// <summary>
        /// Location is an int here, unlike the string label in the reads rows.
        /// </summary>
        public int Location;

        /// <summary>
        /// Param1
        /// </summary>
        public int? Param1;

        /// <summary>
        /// Notatka do obiektu
        /// </summary>
        public string Note;

        /// <summary>
        /// Nazwa obiektu
        /// </summary>
        public string DeviceType;

        /// <summary>
        /// Nazwa obiektu
        /// </summary>
        public string DeviceModel;

        #endregion Reads Data
    }
}
