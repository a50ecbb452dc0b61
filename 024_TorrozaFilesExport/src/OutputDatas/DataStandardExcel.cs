using System;

namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// Data pro exportní excelový soubor
    /// </summary>
    public class DataStandardExcel : IExportData
    {
        /// <summary>
        /// Poradové číslo
        /// </summary>
        public int OrderNumber { get; set; }

        /// <summary>
        /// Adresa
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Poznámka
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Nejnižší bit sériového čísla
        /// </summary>
        public UInt32 RadioNumber { get; set; }

        /// <summary>
        /// Sériové číslo měřidla
        /// </summary>
        public string MeterNumber { get; set; }

        /// <summary>
        /// Datum a čas odečtu
        /// </summary>
        public string ReadDate { get; set; }

        /// <summary>
        /// Typ odečtu
        /// </summary>
        public string ReadType { get; set; }

        /// <summary>
        /// Objem
        /// </summary>
        public string Volume { get; set; }

        /// <summary>
        /// Alarm
        /// </summary>
        public string Alarms { get; set; }
    }
}
