using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Enums;
namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs
{
    /// <summary>
    /// Represents radio params register.
    /// </summary>
    public struct RadioConfig
    {
        /// <summary>
        /// Initializes new instance of the <see cref="RadioConfig"/>.
        /// </summary>
        public RadioConfig(byte outputPower, LnaGain lnaGain, LnaBoost lnaBoost, bool afcEnable, byte rssiOffset, 
            byte rssiSmoothing, ushort frequencyCorrection, bool battLowAlarmEnable, double batLowThreshold)
        {
            // Values are stored as given, with no range checks here. OutputPower is a raw byte
            // carrying a sign bit, so apply that rule before comparing or doing arithmetic with
            // it. This differs from RadioLinkParams.OutputPower, which is an sbyte.
            // BatLowThreshold is a double in volts, not a raw register count.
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

        /// <summary>
        /// Defines output power.
        /// When sign bit is 1 power is value is negative otherwise it's positive.
        /// </summary>
        public byte OutputPower { get; }

        /// <summary>
        /// Defines LNA gain.
        /// </summary>
        public LnaGain LnaGain { get; }

        /// <summary>
        /// Defines LNA boost.
        /// </summary>
        public LnaBoost LnaBoost { get; }

        /// <summary>
        /// Defines whether Automatic Frequency Control is enabled.
        /// </summary>
        public bool AfcEnable { get; }

        /// <summary>
        /// Defines RSSI offset.
        /// </summary>
        public byte RssiOffset { get; }

        /// <summary>
        /// Defines RSSI smoothing.
        /// </summary>
        public byte RssiSmoothing { get; }

        /// <summary>
        /// Defines frequency correction.
        /// </summary>
        public ushort FrequencyCorrection { get; }

        /// <summary>
        /// Defines whether system delivers battery alarms.
        /// </summary>
        public bool BattLowAlarmEnable { get; }

        /// <summary>
        /// Defines limit battery voltage to alerts (in V).
        /// </summary>
        public double BatLowThreshold { get; }
    }
}
