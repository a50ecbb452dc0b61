/*
 * Wraps the AT_Wmbus_08 peak-flow register so that its pulse weight is read from the shared Pulse
 * register, and gives it register number 42. Decoding and encoding both fail with
 * AtValueFromRegisterIsNeededException while the pulse has no value. A failed decode also hooks
 * the pulse's PropertyChanged event, so the already received bytes are decoded again as soon as
 * the pulse value is assigned.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class FlowPeak : AT_Wmbus_08.Registers.FlowPeak
    {
        private readonly Pulse _pulse;
        public override decimal PulseWeight
        {
            get
            {
                if (_pulse.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                }
                return _pulse.Value.PulseWeight;
            }

            // The setter always throws, because the weight is derived from the pulse and never
            // stored here.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public FlowPeak(Pulse pulse)
        {
            _pulse = pulse;

            if (_pulse == null)
            {
                throw new NullReferenceException();
            }
        }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _pulse }; }
        }

        /// <summary>
        /// Replaces the register number inherited from the AT_Wmbus_08 variant with 42.
        /// </summary>
        public override byte Number
        {
            get { return 42; }
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null)
            {
                // The handler is removed and then added again, so a retried decode never stacks a
                // second handler.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (_pulse.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing is decoded when this register has not yet been read.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
