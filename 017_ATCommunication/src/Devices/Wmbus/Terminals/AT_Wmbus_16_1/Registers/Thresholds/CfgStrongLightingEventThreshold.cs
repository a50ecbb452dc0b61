/*
 * Writable one-byte register for the strong-lighting event threshold. The byte is read from
 * data[0] and written as a one-element array, with no scaling or range check.
 */
using System;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Thresholds
{
    public class CfgStrongLightingEventThreshold : Register<byte>
    {
        public override byte Length { get { return 1; } set { } }

        public override byte Number { get { return RegisterCodes.CfgStrongLightingEventThreshold; } }

        public override bool IsReadOnly { get { return false; } }

        protected override byte OnDecode(byte[] data)
        {
            // An empty array throws IndexOutOfRangeException here.
            return data[0];
        }

        protected override byte[] OnEncode(byte value)
        {
            return new[] { value };
        }
    }
}
