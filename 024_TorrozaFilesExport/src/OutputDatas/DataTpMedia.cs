namespace Torroza.Files.Export.OutputDatas
{
    /// <summary>
    /// Data pro exportní soubor TpMedia
    /// </summary>
    public class DataTpMedia : IExportData
    {
        /// <summary>
        /// Jméno2
        /// </summary>
        public string  Name2Index { get; set; }
        /// <summary>
        /// Jméno
        /// </summary>
        public string NameIndex { get; set; }
        /// <summary>
        /// Adresa
        /// </summary>
        public string AddresIndex { get; set; }
        /// <summary>
        /// Adresa korespondence
        /// </summary>
        public string CorrectionAdressIndex { get; set; }
        /// <summary>
        /// Město
        /// </summary>
        public string CityIndex { get; set; }
        /// <summary>
        /// Typ zařízení
        /// </summary>
        public string DeviceTypeIndex { get; set; }
        /// <summary>
        /// Číslo zákazníka
        /// </summary>
        public string CustomNumberIndex { get; set; }
        /// <summary>
        /// Datum odečtu
        /// </summary>
        public string ReadDate { get; set; }
        /// <summary>
        /// Čas odečtu
        /// </summary>
        public string ReadTime { get; set; }
        /// <summary>
        /// Naměřená hodnota
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Událost demontáže
        /// </summary>
        public string DeviceRemovEvent { get; set; }
        /// <summary>
        /// Průběh události demontáže
        /// </summary>
        public string WasDeviceRemovEvent { get; set; }
        /// <summary>
        /// Událost průsak
        /// </summary>
        public string WaterLeakEvent { get; set; }
        /// <summary>
        /// Průběh události průsak
        /// </summary>
        public string WasWaterLeakEvent { get; set; }
        /// <summary>
        /// Událost magnetické pole
        /// </summary>
        public string MagneticFieldEvent { get; set; }

        /// <summary>
        /// Průběh události magnetické pole
        /// </summary>
        public string WasMagneticFieldEvent { get; set; }
        /// <summary>
        /// Událost žádný průtok
        /// </summary>
        public string NoFlowEvent { get; set; }
        /// <summary>
        /// Průběh žádný průtok
        /// </summary>
        public string WasNoFlowEvent { get; set; }
        /// <summary>
        /// Událost maximální průtok             
        /// </summary>
        public string MaxFlowEvent { get; set; }
        /// <summary>
        /// Událost minimální průtok
        /// </summary>
        public string MinFlowEvent { get; set; }
        /// <summary>
        /// Událost opačný průtok
        /// </summary>
        public string ReverseFlowEvent { get; set; }
        /// <summary>
        /// Událost servisní režim
        /// </summary>
        public string ServiceEvent { get; set; }
    }
}
