/*
 * Gives named integer positions to fields, in groups separated by gaps.
 */
namespace Torroza.Files.Export.Classes
{
    enum TpMediaFields
    {
        Name2Index = 1, 
        NameIndex, 
        AddresIndex, 
        CorrectionAdressIndex, 
        CityIndex, 
        /// <summary>
        /// Jumps to 8, so no member has value 6 or 7; CustomNumberIndex is 9.
        /// </summary>
        DeviceTypeIndex = 8, 
        CustomNumberIndex, 
        /// <summary>
        /// ReadDate is 21, ReadTime is 22 and Value is 23.
        /// </summary>
        ReadDate = 21, 
        ReadTime, 
        Value,
        /// <summary>
        /// The event members run from 58 up to ServiceEvent at 69.
        /// </summary>
        DeviceRemovEvent = 58,
        WasDeviceRemovEvent,
        WaterLeakEvent,
        WasWaterLeakEvent,
        MagneticFieldEvent,
        WasMagneticFieldEvent,
        NoFlowEvent,
        WasNoFlowEvent,
        MaxFlowEvent,
        MinFlowEvent,
        ReverseFlowEvent,
        ServiceEvent,
    }
}
