/*
 * Encodes signed 32-bit consumption counters as a magnitude plus a sign bit in the top bit of byte
 * 3, set for zero and positive values. ConditionOfConsumption is writable register 11 built on
 * this shared coding.
 */
using AT.Communication.Registers;using Apt.Utils.Conversion;using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers
{
    public class ConditionOfConsumption : ConditionOfConsumptionBase
    {
        public override byte Length
        {
            get { return 4; }
            set { }
        }

        public override byte Number
        {
            get { return 11; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    public abstract class ConditionOfConsumptionBase : Register<int>
    {
        public override int Value { get; protected set; }

        public override byte Length
        {
            get { return 4; }
        }

        protected override int OnDecode(byte[] data)
        {
                if ((data[3] & 128) != 0)
                {
                    // The sign bit is cleared on a copy, so the caller's buffer keeps its original
                    // bytes.
                    var dataClone = ArrayExtension.Clone(data);
                    dataClone[3]  = (byte)(dataClone[3] & 127);
                    return BitConverterExtension.ToInt32(dataClone, 0, false);
                }
                // With the sign bit clear the whole word is negated. For example, 5 encodes with
                // that bit set and decodes as 5, while -5 encodes without it and decodes as -5.
                return -BitConverterExtension.ToInt32(data, 0, false);
        }

        protected override byte[] OnEncode(int value)
        {
            var isNegative = value < 0;
            if ( isNegative )
            {
                value = -value;
            }
            var data = BitConverterExtension.GetBytes((uint)value, false);
            data[3]  = (byte)(data[3] | (isNegative ? 0 : 128));
            return data;
        }
    }
}
