/*
 * Carries auto-reset settings: a reset period, the event types to reset, a pulse count and a mode
 * byte, all publicly settable.
 */
using System.Collections.Generic;

using AT.Models.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data
{
    public class Autoreset
    {
        public ushort ResetPeriod { get; set; }

        public ICollection<Types> EventsToReset { get; set; }

        public byte PulseCount { get; set; }

        public byte Mode { get; set; }
    }
}
