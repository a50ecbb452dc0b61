/*
 * Converts the writable, 12-byte register 32 to and from a radio configuration. Most fields are
 * copied as single bytes at offsets 0 to 5, 8 and 9, with a 16-bit word at offset 6; encoding
 * leaves bytes 10 and 11 zero. Three fields are translated instead of copied: the gain through a
 * code table, the smoothing as a power of two, and the low-battery threshold as an index into a
 * fixed table. Decoding rejects either flag byte when it holds anything other than 0 or 1.
 */
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Registers;
using AT.Conversion;
using AT.Core;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    public class RadioConfig : Register<Structs.RadioConfig>
    {
        #region Fields

        /// <summary>
        /// The position of each entry is the code stored in byte 9. Decoding and encoding both fall
        /// back to index 2 for values outside the table.
        /// </summary>
        private static readonly double[] BatLowThresholds = { 1.695, 1.764, 1.835, 1.905, 1.976, 2.045, 2.116, 2.185 };

        #endregion

        #region Properties - Overrides

        public sealed override byte Length
        {
            set { }
            get { return 12; }
        }
        public sealed override bool IsReadOnly
        {
            get { return false; }
        }
        public sealed override byte Number
        {
            get { return 32; }
        }

        #endregion

        #region Methods
        
        protected override Structs.RadioConfig OnDecode(byte[] data)
        {
            if (data.Length < Length)
            {
                throw new ArgumentOutOfRangeException(nameof(data));
            }
            // Bytes 3 and 8 become booleans, so any other value is rejected rather than read as
            // true.
            if (data[3] > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(data), data[3], "Acceptable values of byte number 3 are 0 and 1");
            }
            if (data[8] > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(data), data[8], "Acceptable values of byte number 8 are 0 and 1");
            }
            // Byte 5 is read as log2(x) − 1, so 8 gives 3 − 1 = 2. Byte 2 is cast to LnaBoost with
            // no range check.
            return new Structs.RadioConfig(
                data[0],
                LnaGainDecode(data[1]),
                (Enums.LnaBoost)data[2],
                data[3] == 1,
                data[4],
                (byte)(Math.Log(data[5], 2) - 1),
                data.ToUInt16(6, true),
                data[8] == 1,
                BatLowThresholdDecode(data[9]));
        }

        protected override byte[] OnEncode(Structs.RadioConfig value)
        {
            var buffer = new byte[Length];
            buffer[0] = value.OutputPower;
            buffer[1] = LnaGainEncode(value.LnaGain);
            buffer[2] = (byte)value.LnaBoost;
            buffer[3] = (byte)(value.AfcEnable ? 1 : 0);
            buffer[4] = value.RssiOffset;
            // This is the inverse of decoding: a smoothing of 2 writes 2^(2+1) = 8.
            buffer[5] = (byte)Math.Pow(2, value.RssiSmoothing + 1);
            value.FrequencyCorrection.GetBytes(true, buffer, 6);
            buffer[8] = (byte)(value.BattLowAlarmEnable ? 1 : 0);
            // A threshold that is not in the table, such as 2.0, is written as code 2.
            buffer[9] = BatLowThresholdEncode(value.BatLowThreshold);
            return buffer;
        }

        protected override void ValidateOnEncode(Structs.RadioConfig value)
        {
            // Offsets 0 to 31 are accepted and 32 or more throw. No other field is checked here,
            // so an unknown gain fails later in LnaGainEncode.
            if (value.RssiOffset >= 32)
            {
                throw new ArgumentOutOfRangeException(nameof(value), value.RssiOffset, null);
            }
        }

        /// <summary>
        /// Translates a gain code byte through LnaGainCodes; a code with no case throws, so the
        /// whole decode fails.
        /// </summary>
        Enums.LnaGain LnaGainDecode(byte lnaGainCode)
        {
            switch ((Enums.LnaGainCodes)lnaGainCode)
            {
                case Enums.LnaGainCodes.Zero:
                    return Enums.LnaGain.Zero;
                case Enums.LnaGainCodes.Minus6:
                    return Enums.LnaGain.Minus6;
                case Enums.LnaGainCodes.Minus12:
                    return Enums.LnaGain.Minus12;
                case Enums.LnaGainCodes.Minus24:
                    return Enums.LnaGain.Minus24;
                case Enums.LnaGainCodes.Minus36:
                    return Enums.LnaGain.Minus36;
                case Enums.LnaGainCodes.Minus48:
                    return Enums.LnaGain.Minus48;
                default:
                    throw new ArgumentOutOfRangeException(nameof(lnaGainCode), lnaGainCode, null);
            }
        }

        /// <summary>
        /// Gains are written as codes 1 to 6, from Zero through Minus48; code 0 is never produced.
        /// </summary>
        byte LnaGainEncode(Enums.LnaGain lnaGain)
        {
            switch (lnaGain)
            {
                case Enums.LnaGain.Zero:
                    return 1;
                case Enums.LnaGain.Minus6:
                    return 2;
                case Enums.LnaGain.Minus12:
                    return 3;
                case Enums.LnaGain.Minus24:
                    return 4;
                case Enums.LnaGain.Minus36:
                    return 5;
                case Enums.LnaGain.Minus48:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException(nameof(lnaGain), lnaGain, null);
            }
        }

        double BatLowThresholdDecode(byte batLowThresholdCode)
        {
            // Codes 0 to 7 index the table directly; 8 and above return the entry at index 2.
            if (batLowThresholdCode < BatLowThresholds.Length)
            {
                return BatLowThresholds[batLowThresholdCode];
            }
            return BatLowThresholds[2];
        }

        byte BatLowThresholdEncode(double batLowThreshold)
        {
            // Array.IndexOf compares doubles exactly, so a computed value that differs from an
            // entry in its last bit is not found and is written as code 2.
            var code = Array.IndexOf(BatLowThresholds, batLowThreshold);
            if (code >= 0)
            {
                return (byte)code;
            }
            return 2;
        }

        #endregion
    }
}
