/*
 * Reads register 14, a 24-byte block of six unsigned 32-bit totals for consumption, flow and
 * pressure, into a Data.ConsumptionRecords; the register offers no encoding.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ConsumptionRecords : Register<Data.ConsumptionRecords>
    {
        public override byte Length
        {
            get { return 24; }
            // Assigning Length does nothing; the block is always 24 bytes.
            set { }
        }

        public override byte Number
        {
            get { return 14; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
        protected override Data.ConsumptionRecords OnDecode(byte[] data)
        {
            // The six values sit back to back at offsets 0, 4, 8, 12, 16 and 20, filling the 24
            // bytes exactly, and go to the constructor in the same order.
            var total                             = BitConverterExtension.ToUInt32(data, 0, false);
            var consumptionWork                   = BitConverterExtension.ToUInt32(data, 4, false);
            var consumptionWithError              = BitConverterExtension.ToUInt32(data, 8, false);
            var averageFlowWithError              = BitConverterExtension.ToUInt32(data, 12, false);
            var averagePressureAbsolute           = BitConverterExtension.ToUInt32(data, 16, false);
            var regionalBarometricPressureAbsolut = BitConverterExtension.ToUInt32(data, 20, false);

            return new Data.ConsumptionRecords(total,
                                               consumptionWork,
                                               consumptionWithError,
                                               averageFlowWithError,
                                               averagePressureAbsolute,
                                               regionalBarometricPressureAbsolut);
        }

        protected override byte[] OnEncode(Data.ConsumptionRecords value)
        {
            // Every call throws NotSupportedException, so a value can only be obtained by
            // decoding.
            throw new NotSupportedException();
        }


    }
}
