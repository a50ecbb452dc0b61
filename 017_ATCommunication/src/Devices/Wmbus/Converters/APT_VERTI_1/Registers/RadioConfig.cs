/*
 * Converts the 12-byte radio configuration register 0x20 to and from a RadioConfig struct.
 * OnDecode checks the length and the two flag bytes, then maps each byte position to a field.
 * OnEncode writes the same positions back. Private helpers translate the LNA gain and the battery
 * threshold between codes and values. Bytes 10 and 11 are not read on decoding and stay zero on
 * encoding.
 */
using Apt.Utils.Conversion;
#region Using Directives

using System;
using System.Text;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using AT.Communication.Registers;
#endregion

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Provides abilities to work with radio configuration data
    /// </summary>
    public class RadioConfig : Register<Structs.RadioConfig>
    {
        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }
        
        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length
        {
            get { return 12; }

            // ReSharper disable once ValueParameterNotUsed
            set {}
        }

        /// <summary>
        /// Register number
        /// </summary>
        public override byte Number
        {
            get { return 0x20; }
        }


        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// data
        /// or
        /// data
        /// or
        /// data
        /// </exception>
        protected override Structs.RadioConfig OnDecode(byte[] data)
        {
            // Layout: byte 0 output power, 1 LNA gain code, 2 LNA boost, 3 AFC flag, 4 RSSI
            // offset, 5 smoothing code, 6 and 7 frequency correction, 8 battery alarm flag, 9
            // threshold code.
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");

            // Bytes 3 and 8 are flags; any value above 1 is rejected rather than read as true.
            if (data[3] > 1)
                throw new ArgumentOutOfRangeException("data", data[3], "Acceptable values of byte number 3 are 0 and 1");

            if (data[8] > 1)
                throw new ArgumentOutOfRangeException("data", data[8], "Acceptable values of byte number 8 are 0 and 1");

            var outputPower = data[0];
            var lnaGain = LnaGainDecode(data[1]);
            var lnaBoost = (LnaBoost)data[2];
            var afcEnable = data[3] == 1;
            var rssiOffset = data[4];
            var smoothingCode = data[5];
            // The smoothing byte holds 2^(n+1). For example, code 8 gives log2(8) - 1 = 2, and
            // OnEncode turns 2 back into 2^3 = 8. A code that is not a power of two truncates, so
            // 6 gives about 1.585, stored as 1.
            var rssiSmoothing = (byte)(Math.Log(smoothingCode, 2) - 1);

            // Read with the flag true at offset 6, matching GetBytes(true, result, 6) in OnEncode.
            var correctionCode = BitConverterExtension.ToUInt16(data, 6, true);
            var frequencyCorrection = correctionCode;

            var batLowAlarmEnable = data[8] == 1;

            var batLowThresholdCode = data[9];

            var batLowThreshold = BatLowThresholdDecode(batLowThresholdCode);

            return new Structs.RadioConfig(outputPower, lnaGain, lnaBoost, afcEnable, rssiOffset, rssiSmoothing,
                frequencyCorrection, batLowAlarmEnable, batLowThreshold);
        }
        
        /// <summary>
        /// Battery-low thresholds indexed by the code in byte 9; for example, code 5 decodes to
        /// 2.045.
        /// </summary>
        private static readonly double[]  BatLowThresholds = new[]
                                                  {
                                                      1.695, 
                                                      1.764, 
                                                      1.835, 
                                                      1.905, 
                                                      1.976, 
                                                      2.045, 
                                                      2.116, 
                                                      2.185
                                                  };

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>encoded byte array</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// value
        /// </exception>
        protected override byte[] OnEncode(Structs.RadioConfig value)
        {
            var result = new byte[Length];
            result[0] = value.OutputPower;
            result[1] = LnaGainEncode(value.LnaGain);
            result[2] = (byte)value.LnaBoost;
            result[3] = value.AfcEnable ? (byte)0x01 : (byte)0x00;
            result[4] = value.RssiOffset;
            // Inverse of the logarithm in OnDecode: smoothing 0 writes 2 and smoothing 3 writes
            // 16.
            result[5] = (byte)Math.Pow(2, value.RssiSmoothing + 1);

            value.FrequencyCorrection.GetBytes(true, result, 6);

            result[8] = value.BattLowAlarmEnable ? (byte)0x01 : (byte)0x00;
            result[9] = BatLowThresholdEncode(value.BatLowThreshold);

            return result;
        }

        /// <summary>
        /// Advanced validation while encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// value</exception>
        protected override void ValidateOnEncode(Structs.RadioConfig value)
        {
            // Only RssiOffset is range-checked here; 31 is the largest offset accepted.
            if (value.RssiOffset >= 32)
                throw new ArgumentOutOfRangeException("value", value.RssiOffset, null);
        }


        /// <summary>
        /// A code outside the six LnaGainCodes cases throws, so an unknown gain byte fails the
        /// whole decode.
        /// </summary>
        private LnaGain LnaGainDecode(byte lnaGainCode)
        {
            switch ((LnaGainCodes)lnaGainCode)
            {
                case LnaGainCodes.Zero:
                    return LnaGain.Zero;
                case LnaGainCodes.Minus6:
                    return LnaGain.Minus6;
                case LnaGainCodes.Minus12:
                    return LnaGain.Minus12;
                case LnaGainCodes.Minus24:
                    return LnaGain.Minus24;
                case LnaGainCodes.Minus36:
                    return LnaGain.Minus36;
                case LnaGainCodes.Minus48:
                    return LnaGain.Minus48;
                default:
                    throw new ArgumentOutOfRangeException("lnaGainCode", lnaGainCode, null);
            }
        }

        /// <summary>
        /// Writes codes 1 to 6 in order, from Zero to Minus48 gain.
        /// </summary>
        private byte LnaGainEncode(LnaGain lnaGain)
        {
            switch (lnaGain)
            {
                case LnaGain.Zero:
                    return 1;
                case LnaGain.Minus6:
                    return 2;
                case LnaGain.Minus12:
                    return 3;
                case LnaGain.Minus24:
                    return 4;
                case LnaGain.Minus36:
                    return 5;
                case LnaGain.Minus48:
                    return 6;
                default:
                    throw new ArgumentOutOfRangeException("lnaGain", lnaGain, null);
            }


        }

        private double BatLowThresholdDecode(byte batLowThresholdCode)
        {
            // Codes 8 and above fall back to index 2, that is 1.835, instead of throwing.
            return batLowThresholdCode >= BatLowThresholds.Length ? BatLowThresholds[2] : BatLowThresholds[batLowThresholdCode];
        }


        private byte BatLowThresholdEncode(double batLowThreshold)
        {
            // Array.IndexOf compares doubles exactly, so only a value equal to a table entry keeps
            // its index. For example, 1.9 has no match and is encoded as 2, the same default the
            // decoder uses.
            var index = Array.IndexOf(BatLowThresholds, batLowThreshold);
            return (index < 0) ? (byte) 0x02 : (byte) index;
        }
    }
}
