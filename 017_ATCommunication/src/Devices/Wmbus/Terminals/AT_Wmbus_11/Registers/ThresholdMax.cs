/*
 * Converts the maximum-threshold register between a flow value and its one-byte raw form, with the
 * lowest raw value as the default.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_11.Registers
{
    #region Class ThresholdMax

    public class ThresholdMax : AT_Wmbus_08.Registers.ThresholdMax
    {
        /// <summary>
        /// The raw byte is kept within 1–255; CalculateValue treats anything below MinRegValue as
        /// MinRegValue.
        /// </summary>
        public const byte MinRegValue = 1;
        public const byte MaxRegValue = 255;


        public override decimal DefaultValue
        {
            get { return MinValue; }
        }


        #region Constructors

        public ThresholdMax(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected ThresholdMax()
        {
        }

        #endregion


        protected override byte CalculateRegValue(decimal value)
        {
            // value/PW/3600×240 is the same as value/(15×PW), so this reverses CalculateValue.
            // Example: 30×PW gives 2. The result is then clamped to 1–255 so the byte cast below
            // can't overflow.
            decimal regValueDecimal = ((value/PulseWeight)/3600*240).Round(0);

            if (regValueDecimal > 255)
                regValueDecimal = 255;
            else if (regValueDecimal < 1)
                regValueDecimal = 1;
                    
            byte regValue = (byte) regValueDecimal;
            return regValue;
        }

        protected override decimal CalculateValue(byte regValue)
        {
            // A raw 0 is read as 1, matching the lower clamp in CalculateRegValue.
            if (regValue < MinRegValue)
                regValue = MinRegValue;

            decimal pulsesCount = 15*regValue;
            // Example: raw 2 with pulse weight w gives 30w, passed through Round(3).
            decimal value = (pulsesCount*PulseWeight).Round(3);
            return value;
        }
    }

    #endregion
}
