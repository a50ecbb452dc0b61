/*
 * Builds the DIB 0x0f manufacturer-specific parameter that Device.GetFrame wraps into outgoing
 * commands. The payload starts with an operation byte, followed by operation data or a seven-byte
 * date block. Each constructor fills Data before calling SetLength.
 */
using System;
using AT.Communication.Protocols.Wmbus.Parameters;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters
{
    internal class ManufacturerSpecific : Parameter
    {
        #region Constructors

        internal ManufacturerSpecific(Enums.OperationCodes operation, DateTime? timeToSet = null)
            : base(new Dib(0x0f, ArrayExtension.Empty))
        {
            Data = timeToSet != null
                ? EncodeWithDate(operation, timeToSet.Value)
                : new[] { (byte)operation };
                
            SetLength();
        }

        internal ManufacturerSpecific(byte numberOfCycles, bool sleepTillEndOfDay, DateTime? timeToSet = null)
           : base(new Dib(0x0f, ArrayExtension.Empty))
        {
            // Keeps the low seven bits of the count and sets the top bit for the end-of-day
            // option: 200 gives 72, or 200 again with the flag set.
            byte numberOfCyclesSleep = (byte)(numberOfCycles & 0b1111111);
            if (sleepTillEndOfDay)
                numberOfCyclesSleep |= 128;

            byte[] data;
            if (timeToSet != null)
            {
                data = EncodeWithDate(Enums.OperationCodes.Sleep, timeToSet.Value);
                // Index 1 takes the cycle byte, overwriting the 0x2f written by EncodeWithDate.
                data[1] = numberOfCyclesSleep;
            }
            else
            {
                data = new byte[] { 0xB8, numberOfCyclesSleep };
            }

            Data = data;
             
            SetLength();
        }

        internal ManufacturerSpecific(Enums.OperationCodes operation, byte[] operationData)
            : base(new Dib(0x0f, ArrayExtension.Empty))
        {
            var data = new byte[operationData.Length + 1];
            data[0] = (byte)operation;
            Array.Copy(operationData, 0, data, 1, operationData.Length);
            Data = data;
            SetLength();
        }

        #endregion

        /// <summary>
        /// Byte 0 holds the operation, bytes 1 and 2 hold 0x2f and 1, and the timestamp of value is
        /// written starting at index 3.
        /// </summary>
        private byte[] EncodeWithDate(Enums.OperationCodes operation, DateTime value)
        {
            var data = new byte[7];

            data[0] = (byte)operation;
            data[1] = 0x2f;
            data[2] = 1;
            BitConverterExtension.GetBytes(value.GetTimeStamp(), false, data, 3);

            return data;

        }
    }
}
