using AT.Models.Devices;
using System.Collections.Generic;

namespace Torroza.Files.Export.Classes
{
    //Właściwości eksportu
    internal class ExportProperties
    {
        /// <summary>
        /// Obsługiwane typy odczytu w procesie eksportu.
        /// </summary>
        public IEnumerable<MeasuredValue> SupportedMeasuredValues { get; set; }
        /// <summary>
        /// Filtr plików używany w procesie eksportu.
        /// </summary>
        public string FileFilter { get; set; }
        /// <summary>
        /// Określa, czy eksport wykonywany jest z panelu czy całego systemu.
        /// </summary>
        public bool PanelDedicated { get; set; }



        /// <summary>
        /// Export is done from the whole system unless panelDedicated is set. The medium list is
        /// stored by reference, so later changes to the caller's collection show up here.
        /// </summary>
        public ExportProperties(IEnumerable<MeasuredValue> supportedMeasuredValues, string fileFilter, bool panelDedicated = false)
        {
            SupportedMeasuredValues = supportedMeasuredValues;
            FileFilter = fileFilter;
            PanelDedicated = panelDedicated;
        }
    }
}
