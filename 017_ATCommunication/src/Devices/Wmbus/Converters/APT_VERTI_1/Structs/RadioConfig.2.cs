/*
 * Immutable value for the radio configuration register. Each property maps to one field of the
 * 12-byte block; the gain, smoothing and threshold are translated on the way in and out.
 */
using System;
using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    public struct RadioConfig
    {
        public RadioConfig(byte outputPower, LnaGain lnaGain, LnaBoost lnaBoost, bool afcEnable, byte rssiOffset, byte rssiSmoothing, UInt16 frequencyCorrection, bool battLowAlarmEnable, double batLowThreshold)
        {
            OutputPower = outputPower;
            LnaGain = lnaGain;
            LnaBoost = lnaBoost;
            AfcEnable = afcEnable;
            RssiOffset = rssiOffset;
            RssiSmoothing = rssiSmoothing;
            FrequencyCorrection = frequencyCorrection;
            BattLowAlarmEnable = battLowAlarmEnable;
            BatLowThreshold = batLowThreshold;
        }

        public byte OutputPower { get; }
        public LnaGain LnaGain { get; }
        public LnaBoost LnaBoost { get; }
        public bool AfcEnable { get; }
        public byte RssiOffset { get; }
        /// <summary>
        /// This is the exponent form: the register stores 2^(RssiSmoothing + 1), so 0 gives 2 and 6
        /// gives 128.
        /// </summary>
        public byte RssiSmoothing { get; }
        public UInt16 FrequencyCorrection { get; }
        public bool BattLowAlarmEnable { get; }
        /// <summary>
        /// Only the eight values in the register's threshold table survive a round trip; any other
        /// value encodes as code 2.
        /// </summary>
        public double BatLowThreshold { get; }
    }
}
