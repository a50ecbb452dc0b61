namespace AT.Communication.Devices.MiveTro.Data.Groups.Configuration
{
    /// <summary>
    /// Представляет параметры групп "Канал-X"
    /// </summary>
    public class WaterMeterGroup
    {
        /// <summary>
        /// Ручная корректировка показания
        /// </summary>
        public uint? Volume { get; }

        /// <summary>
        /// Значения регистров, возвращенные устройством (только для чтения)
        /// </summary>
        public WaterMeter Watermeter { get; }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="WaterMeterGroup"/>
        /// </summary>
        /// <param name="volume">Ручная корректировка показания</param>
        /// <param name="watermeter">Значения регистров, возвращенные устройством (только для чтения)</param>
        public WaterMeterGroup(
            uint? volume = null,
            WaterMeter watermeter = null)
        {
            // The correction is nullable, so a correction of zero can be expressed apart from no
            // correction at all.
            Volume = volume;
            // Watermeter stays null unless supplied, and it is stored without copying.
            Watermeter = watermeter;
        }
    }
}
