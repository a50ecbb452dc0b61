/*
 * Builds manufacturer-specific wM-Bus parameters with DIF 0x0F, whose data starts with an
 * operation code byte. The code is followed by nothing, by a sleep byte, by caller bytes or by a
 * seven-byte date block. SetLength runs after Data is final.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;
using Enums = AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters
{
    internal class ManufacturerSpecific : Parameter
    {
        internal ManufacturerSpecific(Enums.OperationCodes operation, DateTime? timeToSet = default(DateTime?))
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            // Comparing with default(DateTime?) is a null check; null sends the bare operation
            // byte.
            Data = (timeToSet == default(DateTime?) ? new[] { (byte)operation } : EncodeWithDate(operation, (DateTime)timeToSet));
            SetLength();
        }

        internal ManufacturerSpecific(byte numberOfCycles, bool sleepTillEndOfDay, DateTime? timeToSet = default(DateTime?))
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            // The low 7 bits hold the cycle count and the top bit holds sleep-till-end-of-day. For
            // example, 5 with sleep gives 0x85, and 200 keeps only 0x48.
            var numberByte = (byte) (numberOfCycles & 0x7F);
            if (sleepTillEndOfDay)
            {
                numberByte |= 0x80;
            }
            Data = (timeToSet == default(DateTime?))
                ? new[] {(byte) Enums.OperationCodes.Sleep, numberByte}
                : EncodeWithDate(Enums.OperationCodes.Sleep, (DateTime)timeToSet);
            (Data as byte[])[1] = numberByte;

            SetLength();
        }

        internal ManufacturerSpecific(Enums.OperationCodes operation, byte[] operationData)
            : base(new Dib(0x0F, ArrayExtension.Empty), null)
        {
            // A null operationData throws when its Length is read.
            var data = new byte[operationData.Length+1];
            data[0] = (byte)operation;
            Array.Copy(operationData, 0, data, 1, operationData.Length);
            Data = data;
            SetLength();
        }

        private byte[] EncodeWithDate (Enums.OperationCodes operation, DateTime value)
        {
            var buffer = new byte[7];
            buffer[0] = (byte) operation;
            buffer[1] = 0x2F;
            buffer[2] = 1;
            // The last four bytes hold value.GetTimeStamp().
            BitConverterExtension.GetBytes(value.GetTimeStamp(), false, buffer, 3);
            return buffer;
        }
    }
}
