using Torroza.Database.Local.Views;
using System;

namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// Zápis jednoho měření vodoměrem do exportního souboru
    /// </summary>
    public class DataWatermeterRead : IExportData
    {
        /// <summary>
        /// Poradové číslo
        /// </summary>
        public int OrderNumber { get; set; }

        /// <summary>
        /// Skupina
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Budova
        /// </summary>
        public string Building { get; set; }

        /// <summary>
        /// Schodiště
        /// </summary>
        public string Staircase { get; set; }

        /// <summary>
        /// Byt
        /// </summary>
        public string Local { get; set; }

        /// <summary>
        /// Adresa
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Jméno majitele
        /// </summary>
        public string Owner { get; set; }

        /// <summary>
        /// Umístění
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Poznámka
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Jméno
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Typ zařízení
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// Nejnižší bit sériového čísla
        /// </summary>
        public UInt32 RadioNumber { get; set; }

        /// <summary>
        /// Typ media
        /// </summary>
        public string MediumType { get; set; }

        /// <summary>
        /// Číslo vodoměru
        /// </summary>
        public string MeterNumber { get; set; }

        /// <summary>
        /// Datum měření
        /// </summary>
        public string ReadDate { get; set; }

        /// <summary>
        /// Typ odečtu
        /// </summary>
        public string ReadType { get; set; }

        /// <summary>
        /// Objem na hlavičce
        /// </summary>
        public string Volume { get; set; }

        /// <summary>
        /// Objem v datech od do
        /// </summary>
        public string[] Volumes { get; set; }

        /// <summary>
        /// Objem v záporném směru
        /// </summary>
        public string ReverseVolume { get; set; }

        /// <summary>
        /// Alarmy
        /// </summary>
        public string Alarms { get; set; }

        /// <summary>
        /// První den každého měsíce
        /// </summary>
        public DateTime[] Months { get; set; }
    }
}
