/*
 * Holds one flat output record with only string fields: several descriptive index fields, the read
 * date and time as separate strings, a value, and event fields, several paired with a Was-prefixed
 * counterpart.
 */
namespace Torroza.Files.Export.OutputDatas
{
    public class DataTpMedia : IExportData
    {
        public string Name2Index;
        public string NameIndex;
        public string AddresIndex;
        public string CorrectionAdressIndex;
        public string CityIndex;
        public string DeviceTypeIndex;
        public string CustomNumberIndex;

        /// <summary>
        /// Date and time are kept as two fields rather than one combined string.
        /// </summary>
        public string ReadDate;
        public string ReadTime;

        public string Value;
        public string DeviceRemovEvent;
        public string WasDeviceRemovEvent;
        public string WaterLeakEvent;
        public string WasWaterLeakEvent;
        public string MagneticFieldEvent;
        public string WasMagneticFieldEvent;
        public string NoFlowEvent;
        public string WasNoFlowEvent;
        public string MaxFlowEvent;
        public string MinFlowEvent;
        public string ReverseFlowEvent;
        public string ServiceEvent;
    }
}
