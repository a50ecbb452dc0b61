/*
 * Scales raw 16-bit AFC readings linearly into decimal values.
 */
using System;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.BT1.Data
{
    public class Afc
    {
        public static Decimal Calculate(UInt16 data)
        {
            // Example: 16 gives (200000 − 4687.5) / 1000 = 195.3125.
            return (200000 -(data * 9600000.0M) / 32768.0M) / 1000.0M;
        }
        public static Decimal Calculate(byte[] data, int index)
        {
            return Calculate(data.ToUInt16(index));
        }
    }
}
