using System.Collections.Generic;
using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// Settings for automatic clearing of the listed events after a period or a volume.
    /// </summary>
    public class Autoreset
    {
        /// <summary>
        /// 0 .. 100 w dniach
        /// </summary>
        public ushort ResetPeriod { get; set; }

        /// <summary>
        /// Kody zdarzeń do skasowania automatycznie
        /// </summary>
        public ICollection<Types> EventsToReset { get; set; }

        /// <summary>
        /// 1 .. 500 dm³ (dawna nazwa counter) deltaVolume
        /// </summary>
        public decimal ResetVolume { get; set; }

        /// <summary>
        /// 0: flash
        /// 1: EEPROM 
        /// </summary>
        public byte StorageMode { get; set; }
    }
}
