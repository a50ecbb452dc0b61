/*
 * Read-only 40-byte modem status register (number 46), decoded field by field from fixed offsets
 * into a ModemStatusStruct. Encoding is not supported.
 */
using AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers
{
    public class ModemStatusStruct : Register<Data.ModemStatusStruct>
    {
        public override byte Length
        {
            get { return 40; }
            set { }
        }

        public override byte Number
        {
            get { return 46; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        protected override Data.ModemStatusStruct OnDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            // Layout by offset: 0 to 7 BCD IMEI, 8 to 17 BCD ICCID, single bytes at 18 to 20,
            // 2-byte values at 21, 25 and 27, signed RSSI at 23, RxQual at 24, single bytes 29 to
            // 31, then 4-byte byte counters at 32 and 36. These end exactly at the 40-byte Length.
            return new Data.ModemStatusStruct()
            {
                Imei = Bcd.BcdToDecimalWithStopByte(data, 0, 8, true),
                Iccid = Bcd.BcdToDecimalWithStopByte(data, 8, 10, true),
                ConnectionState = (ConnectionStates)data[18],
                SimCardStatus = (SimCardStatuses)data[19],
                ServerNumber = (ServerType)data[20],
                ModemVoltage = data.ToUInt16(21, false),
                Rssi = (sbyte)data[23],
                RxQual = data[24],
                Lac = data.ToUInt16(25, false),
                Cid = data.ToUInt16(27, false),
                TransmissionCause = (TransmissionCause)data[29],
                LastConnectionTerminateReason = (ConnectionTerminateReason)data[30],
                LastConnectionAttempts = data[31],
                BytesSent = data.ToUInt32(32, false),
                BytesReceived = data.ToUInt32(36, false),
            };
        }

        protected override byte[] OnEncode(Data.ModemStatusStruct value)
        {
            throw new NotSupportedException();
        }
    }
}
