/*
 * Long-header application data for a time-synchronisation command. It writes and reads a fixed
 * 14-byte block ahead of the data records: a TC byte whose low two bits pick the mode, a date/time
 * field, zero padding, and four 0x2F verification bytes. Absolute mode uses a 6-byte TypeI field,
 * while Dynamic and Static use a 3-byte TypeJ field, and GetCiField follows the same split when
 * choosing the CI field. After the block, both encoding and decoding defer to the base class for
 * the remaining records.
 */
using AT.Communication.Protocols.Wmbus.ApplicationData.Data;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Oms.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils.Conversion;
using AT.Prototypes;
using System;

namespace AT.Communication.Protocols.Wmbus.Oms.ApplicationData
{
    public class LongHeaderClockSyncApplicationData : LongHeaderApplicationData
    {
        /// <summary>
        /// Unlike the other public constructor, this one is given no crypto engine.
        /// </summary>
        public LongHeaderClockSyncApplicationData(CiFieldTypes ciField, DataBlock[] dataBlocks, byte[] aesKey)
        {
            CiField = ciField;
            AesKey = aesKey;
            Decode(dataBlocks);
        }

        public LongHeaderClockSyncApplicationData(byte[] aField, byte hw, byte sw, string mField, byte acc, byte sts, ConfigurationField configuration, TcFields tcField, SystemClock systemClock, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(GetCiField(tcField), aField, hw, sw, mField, acc, sts, configuration, null, cryptoEngine, cryptographicKey)
        {
            if (aField == null)
                throw new ArgumentNullException("aField");
            // This check matters because EncodeAndAppendData dereferences SystemClock.
            if (systemClock == null)
                throw new ArgumentNullException("systemClock");

            TcField = tcField;
            SystemClock = systemClock;
        }

        protected LongHeaderClockSyncApplicationData()
        {
        }

        public TcFields TcField { get; set; }

        public SystemClock SystemClock { get; set; }

        /// <summary>
        /// Absolute maps to CI 0x6C, and Dynamic or Static to CI 0x6D. Any other value throws while
        /// the base constructor's arguments are evaluated.
        /// </summary>
        private static CiFieldTypes GetCiField(TcFields tcField)
        {
            switch (tcField)
            {
                case TcFields.Absolute:
                    return CiFieldTypes.TimeSyncToDeviceLong_0x6C;
                case TcFields.Dynamic:
                case TcFields.Static:
                    return CiFieldTypes.TimeSyncToDeviceLong_0x6D;
                default:
                    throw new ArgumentOutOfRangeException("tcField");
            }
        }

        protected override void EncodeAndAppendData(ref byte[] data)
        {
            // Encoding needs either SaveSystemTime or a DateAndTime value.
            if ((!SystemClock.SaveSystemTime) && !SystemClock.DateAndTime.HasValue)
                throw new NullReferenceException("SystemClock has invalid value");

            // The block is 14 bytes in both modes: the TC byte, 9 bytes of time plus zero padding,
            // and 4 filler bytes.
            byte[] newData = new byte[data.Length + 14];

            System.Array.Copy(data, 0, newData, 0, data.Length);
            int currentIndex = data.Length;

            // newData is freshly allocated, so this byte is just TcField's low two bits, with the
            // upper bits zero.
            newData[currentIndex] = (byte)((newData[currentIndex] & 0xFC) | ((byte)TcField & 0x03));
            currentIndex++;

            switch (TcField)
            {
                case TcFields.Absolute:
                    // Absolute: 6 TypeI bytes, 3 zero bytes and 4 × 0x2F, so 1 + 6 + 3 + 4 = 14.
                    System.Array.Copy(new TypeI(SystemClock.DateAndTime).Encode(), 0, newData, currentIndex, 6);
                    currentIndex += 6;
                    System.Array.Clear(newData, currentIndex, 3);
                    currentIndex += 3;
                    newData.Fill(currentIndex, 4, 0x2F);

                    break;
                case TcFields.Dynamic:
                case TcFields.Static:
                    // Dynamic/Static: 3 TypeJ bytes, 6 zero bytes and 4 × 0x2F, again 14 bytes.
                    System.Array.Copy(new TypeJ(SystemClock.DateAndTime).Encode(), 0, newData, currentIndex, 3);
                    currentIndex += 3;
                    System.Array.Clear(newData, currentIndex, 6);
                    currentIndex += 6;
                    newData.Fill(currentIndex, 4, 0x2F);
                    break;
                default:
                    throw new NotSupportedException(string.Format("TcField {0} is not supported", TcField));
            }

            data = newData;

            base.EncodeAndAppendData(ref data);
        }

        protected override void DecodeData(byte[] data, int startIndex, int size)
        {
            int currentIndex = startIndex;

            // Only the low two bits select the mode; the upper TC bits are ignored.
            TcField = (TcFields)(data[currentIndex] & 0x03);
            currentIndex++;
            switch (TcField)
            {
                case TcFields.Absolute:
                    {
                        // Reads 6 bytes as TypeI, then steps 9 bytes past the time field and its 3
                        // padding bytes without checking the padding.
                        SystemClock = new SystemClock
                        {
                            DateAndTime =
                                new TypeI(data.GetSubArray(currentIndex, 6)).Value
                        };
                        //skipp systemclock
                        currentIndex += 9;

                        // The four 0x2F bytes act as command verification; any other value throws.
                        if (data[currentIndex] != 0x2F || data[currentIndex + 1] != 0x2F ||
                            data[currentIndex + 2] != 0x2F || data[currentIndex + 3] != 0x2F)
                        {
                            throw new Exception("Invalid command verification");
                        }

                        currentIndex += 4;

                        break;
                    }
                case TcFields.Dynamic:
                case TcFields.Static:
                    {
                        // Reads 3 TypeJ bytes; the step of 9 below also skips the 6 padding bytes.
                        var value = new TypeJ(data.GetSubArray(currentIndex, 3)).Value;
                        SystemClock = new SystemClock
                        {
                            DateAndTime = value
                        };
                        currentIndex += 9;

                        if (data[currentIndex] != 0x2F || data[currentIndex + 1] != 0x2F ||
                            data[currentIndex + 2] != 0x2F || data[currentIndex + 3] != 0x2F)
                        {
                            throw new Exception("Invalid command verification");
                        }

                        currentIndex += 4;

                        break;
                    }
                default:
                    throw new NotSupportedException(string.Format("TcField {0} is not supported", TcField));
            }

            // Each mode consumes 14 bytes, so a 20-byte payload leaves 6 for the base. Fewer than
            // 14 bytes from startIndex make the indexing above throw.
            int bytesToParse = size - (currentIndex - startIndex);

            base.DecodeData(data, currentIndex, bytesToParse);
        }

    }
}
