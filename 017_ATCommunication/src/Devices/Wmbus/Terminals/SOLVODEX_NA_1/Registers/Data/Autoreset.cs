using System.Collections.Generic;

using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    /// <summary>
    /// This holds auto-reset settings with no checks. StorageMode 0 is data reset and 1 is
    /// auto-reset.
    /// </summary>
    public class Autoreset
    {
        public ushort ResetPeriod { get; set; }
        public ICollection<Types> EventsToReset { get; set; }
        public decimal ResetVolume { get; set; }

        /// <summary>
        /// Gets or sets the storage mode of the data in memory
        /// (Data Reset - 0, Auto-Reset - 1). 
        /// </summary>
        public byte StorageMode { get; set; }
    }
}
