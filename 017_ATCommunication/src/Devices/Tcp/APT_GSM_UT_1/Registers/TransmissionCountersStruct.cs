/*
 * Read-only register at 0x2F that decodes a 9-byte block of transmission counters into the data
 * struct.
 */
using System;
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class TransmissionCountersStruct : Register<Data.TransmissionCountersStruct>
    {
        #region Overrides

        public override byte Length
        {
            // 9 bytes: three 16-bit counters, one SMS byte, then one more 16-bit counter.
            get { return 9; }
            set { }
        }

        public override byte Number => 0x2F;

        public override bool IsReadOnly => true;

        protected override Data.TransmissionCountersStruct OnDecode(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Layout: bytes 0-1 total, 2-3 forced, 4-5 failed, 6 SMS count, 7-8 modem turn-on
            // count, all read with the same ToUInt16 flag.
            return new Data.TransmissionCountersStruct
                       {
                           TotalNumberOfTransmissions = data.ToUInt16(0, false),
                           NumberOfForcedTransmissions = data.ToUInt16(2, false),
                           NumberOfFailedTransmissions = data.ToUInt16(4, false),
                           NumberOfSmsSent = data[6],
                           ModemTurnOnCounter = data.ToUInt16(7, false)
                       };
        }

        protected override byte[] OnEncode(Data.TransmissionCountersStruct value)
        {
            // The register is read-only, so encoding a value always throws.
            throw new NotSupportedException();
        }

        #endregion Overrides
    }
}
