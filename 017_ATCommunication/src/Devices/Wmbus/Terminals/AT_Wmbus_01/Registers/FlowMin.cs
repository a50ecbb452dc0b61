/*
 * Reports a read-only flow rate computed from a one-byte pulse count, the pulse weight and the
 * period held in PeriodFlowMin, so it can only decode once that register has data. When the period
 * is missing, OnDecode hooks PeriodFlowMin's PropertyChanged and throws. A later change to the
 * period's bytes then re-decodes this register's own Data, as long as it has been read.
 */
using AT.Models.Parameters;
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class FlowMin : Register<decimal>
    {
        protected readonly PeriodFlowMin PeriodFlowMin;

        public override byte Length { get { return 2; } set { } }

        public override byte Number { get { return 0x0A; } }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public virtual decimal PulseWeight { get; protected set; }

        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { PeriodFlowMin };
            }
        }

        public FlowMin(decimal pulseWeight, PeriodFlowMin periodFlowMin)
        {
            PeriodFlowMin = periodFlowMin;
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        private void PeriodFlowMinPropertyChangedDecode(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (IsRead)
            {
                Decode(Data);
            }
        }

        private decimal CalculateValue(byte data)
        {
            // The formula is count times weight times 60, divided by the period. For example,
            // count 10, weight 0.5 and period 5 give 10 × 0.5 × 60 / 5 = 60.
            return (data * PulseWeight * 60) / PeriodFlowMin.Data[0];
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (PeriodFlowMin.Data == null)
            {
                // Removing the handler before adding it keeps repeated failed decodes from
                // stacking duplicate handlers.
                PeriodFlowMin.PropertyChanged -= PeriodFlowMinPropertyChangedDecode;
                PeriodFlowMin.PropertyChanged += PeriodFlowMinPropertyChangedDecode;
                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowMin.GetType().Name));
            }

            // Only the first of the two bytes enters the result.
            return CalculateValue(data[0]);
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }
	}
}
