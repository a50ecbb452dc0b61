using AT.Models.Devices;

namespace Torroza.Files.Export.Classes
{
    /// <summary>
    /// Dostępne pola używane w procesie eksportu do specyficznego formatu pliku używanego
    /// w systemach zewnętrznego przedsiębiorstwa wodociągowego.
    /// </summary>
    internal enum TpMediaFields
    {
        /// <summary>
        /// Dodatkowy tekst informujący o właścicielu/odbiorcy urządzenia.
        /// </summary>
        Name2Index = 1,
        /// <summary>
        /// Właściwy tekst informujący o właścicielu/odbiorcy urządzenia.
        /// </summary>
        NameIndex = 2,
        /// <summary>
        /// Główny tekst adresowy informujący o właściwym lokalu.
        /// </summary>
        AddresIndex = 3,
        /// <summary>
        /// Dodatkowy tekst adresowy informujący o lokalu korespondencyjnym.
        /// </summary>
        CorrectionAdressIndex = 4,
        /// <summary>
        /// Nazwa miejscowości urządzenia.
        /// </summary>
        CityIndex = 5,
        /// <summary>
        /// Typ urządzenia.
        /// </summary>
        DeviceTypeIndex = 8,
        /// <summary>
        /// Numer własny urządzenia.
        /// </summary>
        CustomNumberIndex = 9,
        /// <summary>
        /// Data wykonania odczytu.
        /// </summary>
        ReadDate = 21,
        /// <summary>
        /// Czas wykonania odczytu.
        /// </summary>
        ReadTime = 22,
        /// <summary>
        /// Wartość odczytu.
        /// </summary>
        Value = 23,
        /// <summary>
        /// Each event is followed by a "Was" variant at the next number, up to 65. Only the
        /// flow-limit, reverse-flow and service events from 66 to 69 have a single field each.
        /// </summary>
        DeviceRemovEvent = 58,
        WasDeviceRemovEvent = 59,
        WaterLeakEvent = 60,
        WasWaterLeakEvent = 61,
        MagneticFieldEvent = 62,
        WasMagneticFieldEvent = 63,
        NoFlowEvent = 64,
        WasNoFlowEvent = 65,
        MaxFlowEvent = 66,
        MinFlowEvent = 67,
        ReverseFlowEvent = 68,
        ServiceEvent = 69,
    }

    /// <summary>
    /// Dostępne rodzaje mediów używane w procesie eksportu do specyficznego formatu pliku
    /// używanego w systemach zewnętrznego przedsiębiorstwa wodociągowego.
    /// </summary>
    internal enum MediumTypes
    {
        /// <summary>
        /// These match the cold and hot water codes of MeasuredValueToParam1Converter, 0 and 1.
        /// </summary>
        ColdWater = 0,
        HotWater = 1,
    }
}
