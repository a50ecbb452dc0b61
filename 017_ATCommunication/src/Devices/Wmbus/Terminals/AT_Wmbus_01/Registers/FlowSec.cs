/*
 * Computes a read-only flow rate from a one-byte pulse count, the pulse weight and the period in
 * PeriodFlowSec, scaled by 3600 rather than the 60 FlowMin uses. A decode without period data
 * hooks PeriodFlowSec's PropertyChanged and throws. The hook re-decodes once the period's bytes
 * change, provided this register has been read.
 */
using AT.Models.Parameters;
using System;
using System.Linq;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class FlowSec : Register<decimal>
    {
        protected readonly PeriodFlowSec PeriodFlowSec;

        public override byte Length { get { return 1; } set { } }

        public override byte Number { get { return 0x07; } }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public virtual decimal PulseWeight { get; protected set; }

        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[] { PeriodFlowSec };
            }
        }

        public FlowSec(decimal pulseWeight, PeriodFlowSec periodFlowSec)
        {
            PeriodFlowSec = periodFlowSec;
            PulseWeight = pulseWeight;
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        private void PeriodFlowSecPropertyChangedDecode(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // IsRead keeps this from decoding before the register holds bytes of its own.
            if (IsRead)
            {
                Decode(Data);
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (PeriodFlowSec.Data == null)
            {
                PeriodFlowSec.PropertyChanged -= PeriodFlowSecPropertyChangedDecode;
                // Detaching first means only one handler stays attached, however often decoding
                // fails.
                PeriodFlowSec.PropertyChanged += PeriodFlowSecPropertyChangedDecode;
                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
            }

            return CalculateValue(data[0]);
        }

        private decimal CalculateValue(byte data)
        {
            // For example, count 2, weight 0.01 and period 4 give 2 × 0.01 × 3600 / 4 = 18.
            return (data * PulseWeight * 3600) / PeriodFlowSec.Data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }
	}
}
