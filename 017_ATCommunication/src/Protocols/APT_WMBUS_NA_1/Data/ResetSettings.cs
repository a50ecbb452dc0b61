using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    /// <summary>
    /// Bits may be combined, e.g. StoredReads | EventsFlags = 0x06.
    /// </summary>
    [Flags]
    public enum ResetSettings : byte
    {

        /// <summary>
        /// Zero is the empty combination and also the default value.
        /// </summary>
        NotSet = 0x00,

        /// <summary>
        /// Сбросить нереверсивный и реверсивный объем
        /// </summary>
        ReverseVolume = 0x08,

        /// <summary>
        /// Сбросить: архив показаний (30, зависит от режима работы)
        /// </summary>
        StoredReads = 0x04,

        /// <summary>
        /// Сбросить: флаги событий (содержимое ячеек памяти EEPROM не будет сброшено)
        /// </summary>
        EventsFlags = 0x02,

        /// <summary>
        /// Сбросить: счетчики событий 
        /// </summary>
        EventsCounters = 0x01
    }
}
