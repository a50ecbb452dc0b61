namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// Row of the standard Excel export, with device identity, read date, volume and alarms.
    /// </summary>
    public class DataStandardExcel : IExportData
    {
        /// <summary>
        /// Znacznik numeru porządkowego
        /// </summary>
        public int OrderNumber;

        /// <summary>
        /// Eetykieta adresu
        /// </summary>
        public string Address;

        /// <summary>
        /// Notatka do obiektu
        /// </summary>
        public string Note;

        /// <summary>
        /// Numer modułu radiowego nadajnika
        /// </summary>
        public uint RadioNumber;

        /// <summary>
        /// Numer licznika
        /// </summary>
        public string MeterNumber;

        /// <summary>
        /// Data odczytu lub wygenerowania
        /// </summary>
        public string ReadDate;

        /// <summary>
        /// Kind of read, as text.
        /// </summary>
        public string ReadType;

        /// <summary>
        /// Objętość
        /// </summary>
        public string Volume;

        /// <summary>
        /// Alarm text of the read.
        /// </summary>
        public string Alarms;
    }
}
