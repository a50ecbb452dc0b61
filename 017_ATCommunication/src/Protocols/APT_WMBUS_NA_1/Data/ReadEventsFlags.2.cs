using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// Коды событий
    /// </summary>
    [Flags]
    public enum ReadEventsFlags
    {
        #region СОБЫТИЯ 1 ПОТОКА

        /// <summary>
        /// Код минимального потока
        /// </summary>
        MinimumFlow = 0x0080,

        /// <summary>
        /// Код максимального потока
        /// </summary>
        MaximumFlow = 0x0040,

        /// <summary>
        /// Код обратного потока
        /// </summary>
        ReverseFlow = 0x0020,

        /// <summary>
        /// Код отсутствия расхода
        /// </summary>
        MeasurementWithoutChange = 0x0010,

        /// <summary>
        /// Код протечки
        /// </summary>
        Leakage = 0x0008,

        /// <summary>
        /// Код удаления
        /// </summary>
        DeviceRemoved = 0x0004,

        /// <summary>
        /// Код магнитного поля
        /// </summary>
        MagneticField = 0x0002,

        /// <summary>
        /// Код низкого напряжения батареи
        /// </summary>
        LowBatteryVoltage = 0x0001,
        #endregion СОБЫТИЯ 1 ПОТОКА

        /// <summary>
        /// Код переполнения энергии батареи
        /// </summary>
        BatteryPowerOverflow = 0x8000,

        /// <summary>
        /// Код максимальных оборотов вращения
        /// </summary>
        MaximumSpeedRotationExceeded = 0x00400000,

        /// <summary>
        /// Код некорректной температуры
        /// </summary>
        IncorrectTemperature = 0x00800000,

        /// <summary>
        /// Код ошибки доступа к устройству
        /// </summary>
        DeviceAccessError = 0x00100000
    }
}
