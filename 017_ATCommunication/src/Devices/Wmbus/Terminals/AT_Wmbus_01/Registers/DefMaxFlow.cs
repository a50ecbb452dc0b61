/*
 * Defines a writable one-byte register, number 9, that holds a maximum-flow threshold. The
 * threshold is stored as a raw byte and shown as a flow computed from the pulse weight and the
 * first byte of the PeriodFlowSec register. Every conversion needs PeriodFlowSec data. When that
 * data is missing at decode time, the register subscribes to PeriodFlowSec changes and decodes
 * itself again once the data arrives.
 */
using System;
using System.ComponentModel;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class DefMaxFlow : RegisterDecimal
    {
        private const byte DefaultRegisterValue = 1;

        /// <summary>
        /// Decodes the stored raw byte again after PeriodFlowSec changes, but only if this register
        /// has already been read, so the shown value follows the new period.
        /// </summary>
        private void PeriodFlowSecPropertyChangedDecode(object s, PropertyChangedEventArgs e)
        {
            if (IsRead)
            {
                Decode(Data);
            }
        }

        protected readonly PeriodFlowSec PeriodFlowSec;

        /// <summary>
        /// Lists PeriodFlowSec so callers know its data is needed before this register can be
        /// decoded or encoded.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { PeriodFlowSec }; }
        }

        public virtual decimal DefaultValue
        {
            get
            {
                if (PeriodFlowSec.Data == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
                }

                return CalculateValue(DefaultRegisterValue);
            }
        }

        public override decimal MaxValue
        {
            get
            {
                if (PeriodFlowSec.Data == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
                }

                // The raw byte range is 1 to 255, so MinValue and MaxValue are those two bytes
                // passed through CalculateValue.
                return CalculateValue(255);
            }
        }

        public override decimal MinValue
        {
            get
            {
                if (PeriodFlowSec.Data == null)
                {
                    throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
                }

                return CalculateValue(1);
            }
        }

        public override byte Length
        {
            get
            {
                return 1;
            }
            set
            {
            }
        }

        public override byte Number
        {
            get { return 9; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        ///<summary>
        ///Creates a new instance of the <see cref = "DefMaxFlow" /> class.
        ///</summary>
        ///<param name = "pulseWeight">Wartość impulsowania.</param>
        ///<param name = "periodFlowSec">Period flow sec.</param>
        public DefMaxFlow(decimal pulseWeight, PeriodFlowSec periodFlowSec)
        {
            // The pulse weight is a divisor in encoding, so zero or negative weights are refused.
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }

            PeriodFlowSec = periodFlowSec;
            PulseWeight = pulseWeight;
        }

        public virtual decimal PulseWeight { get; protected set; }

        protected override decimal OnDecode(byte[] data)
        {
            if (PeriodFlowSec.Data == null)
            {
                // Removing the handler before adding it keeps a single subscription when decoding
                // fails more than once.
                PeriodFlowSec.PropertyChanged -= PeriodFlowSecPropertyChangedDecode;
                PeriodFlowSec.PropertyChanged += PeriodFlowSecPropertyChangedDecode;

                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
            }

            return CalculateValue(data[0]);
        }

        decimal CalculateValue(byte data)
        {
            // Example: pulse weight 0.001, period byte 60 and raw byte 10 give 10 * 0.001 * 3600 /
            // 60 = 0.6.
            return (data * PulseWeight * 3600) / PeriodFlowSec.Data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (PeriodFlowSec.Data == null)
            {
                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
            }

            if (value < MinValue || value > MaxValue)
            {
                throw new Exception(string.Format("value out of range <{0}, {1}>", MinValue, MaxValue));
            }

            decimal decValue = DefaultValue;

            byte periodFlowSec = PeriodFlowSec.Data[0];
            if (periodFlowSec != 0)
            {
                // This is the inverse of CalculateValue, truncated by the byte cast: 0.65 with
                // pulse weight 0.001 and period 60 gives 39 / 3.6 = 10.83, which is stored as 10.
                decValue = (byte)((value * periodFlowSec) / (PulseWeight * 3600));
            }

            return new byte[] { (byte)decValue };
        }
    }
}
