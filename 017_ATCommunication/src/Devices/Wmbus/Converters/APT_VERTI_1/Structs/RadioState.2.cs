/*
 * Immutable value for the radio state register: two 16-bit words and two single bytes, in wire
 * order.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct RadioState
    {
        public RadioState(UInt16 afcRead, byte temperature, byte opMode, UInt16 irqFlags)
        {
            AfcRead = afcRead;
            Temperature = temperature;
            OpMode = opMode;
            IrqFlags = irqFlags;
        }

        public UInt16 AfcRead { get; }
        public byte Temperature { get; }
        public byte OpMode { get; }
        public UInt16 IrqFlags { get; }
    }
}
