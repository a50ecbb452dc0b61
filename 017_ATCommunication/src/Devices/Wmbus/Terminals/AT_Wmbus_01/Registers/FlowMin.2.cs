/*
 * Turns the first raw byte of a read-only register into a per-minute flow: pulse count times pulse
 * weight times 60, divided by the first byte of the PeriodFlowMin register. If that period has no
 * data yet, decoding throws and hooks PeriodFlowMin's PropertyChanged. When the period later
 * changes, a register that was already read decodes its stored bytes again. Encoding is not
 * supported.
 */
using System;
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class FlowMin : Register<decimal>
    {
        protected readonly PeriodFlowMin PeriodFlowMin;

        public override byte Length
        {
            get { return 2; }
            set { }
        }

        public override byte Number
        {
            get { return 10; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public virtual decimal PulseWeight { get; protected set; }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] {PeriodFlowMin}; }
        }

        public FlowMin(decimal pulseWeight, PeriodFlowMin periodFlowMin)
        {
            PeriodFlowMin = periodFlowMin;
            PulseWeight = pulseWeight;

            // A pulse weight of zero or below is rejected. The fields are assigned before the
            // check, but a failed constructor yields no object.
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        private void PeriodFlowMinPropertyChangedDecode(object s, PropertyChangedEventArgs e)
        {
            // Re-decodes only when this register already holds read data; otherwise there is
            // nothing to recompute.
            if (IsRead)
            {
                Decode(Data);
            }
        }

        private decimal CalculateValue(byte data)
        {
            // Example: data 5, PulseWeight 0.33 and period byte 15 give 5*0.33*60/15 = 6.6.
            return data*PulseWeight*60/PeriodFlowMin.Data[0];
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (PeriodFlowMin.Data == null)
            {
                // Removing the handler before adding it keeps repeated failed decodes from
                // attaching it more than once.
                PeriodFlowMin.PropertyChanged -= PeriodFlowMinPropertyChangedDecode;
                PeriodFlowMin.PropertyChanged += PeriodFlowMinPropertyChangedDecode;

                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowMin.GetType().Name));
            }

            return CalculateValue(data[0]);
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }
    }
}
