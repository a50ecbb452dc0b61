/*
 * Turns the first raw byte of a read-only register into a per-hour flow: pulse count times pulse
 * weight times 3600, divided by the first byte of the PeriodFlowSec register. If that period has
 * no data yet, decoding throws and subscribes to the period's PropertyChanged. When the period
 * later changes, a register that was already read decodes its stored data again. Encoding throws
 * NotSupportedException.
 */
using System;
using System.ComponentModel;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_01.Registers
{
    public class FlowSec : Register<decimal>
    {
        protected readonly PeriodFlowSec PeriodFlowSec;

        public override byte Length
        {
            get { return 1; }
            set { }
        }

        public override byte Number
        {
            get { return 7; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public virtual decimal PulseWeight { get; protected set; }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] {PeriodFlowSec}; }
        }

        public FlowSec(decimal pulseWeight, PeriodFlowSec periodFlowSec)
        {
            PeriodFlowSec = periodFlowSec;
            PulseWeight = pulseWeight;

            // Non-positive pulse weights are rejected after the fields are set, so no instance is
            // produced.
            if (pulseWeight <= 0)
            {
                throw new Exception("Wartość impulsowanie musi być większa niż 0");
            }
        }

        private void PeriodFlowSecPropertyChangedDecode(object s, PropertyChangedEventArgs e)
        {
            // Recomputes only if this register has already been read; without stored data there is
            // nothing to decode.
            if (IsRead)
            {
                Decode(Data);
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (PeriodFlowSec.Data == null)
            {
                // Unsubscribing first stops the handler from being attached more than once across
                // repeated decodes.
                PeriodFlowSec.PropertyChanged -= PeriodFlowSecPropertyChangedDecode;
                PeriodFlowSec.PropertyChanged += PeriodFlowSecPropertyChangedDecode;

                throw new Exception(string.Format("Data from register {0} is required", PeriodFlowSec.GetType().Name));
            }

            return CalculateValue(data[0]);
        }

        private decimal CalculateValue(byte data)
        {
            // Example: data 2, PulseWeight 0.5 and period byte 10 give 2*0.5*3600/10 = 360.
            return data*PulseWeight*3600/PeriodFlowSec.Data[0];
        }

        protected override byte[] OnEncode(decimal value)
        {
            throw new NotSupportedException();
        }
    }
}
