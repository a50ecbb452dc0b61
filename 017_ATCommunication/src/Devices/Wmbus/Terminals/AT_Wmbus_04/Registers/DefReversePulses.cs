/*
 * Specialises the AT_Wmbus_08 reverse-pulse definition for a device whose pulse weight lives in a
 * separate Pulse register rather than here. The limits and the default are computed from the raw
 * counts 4, 250 and 10, and PulseWeight reads through to the pulse value. Decoding and encoding
 * are refused until that pulse is known. A decode attempted too early subscribes to the pulse's
 * PropertyChanged event, so the stored bytes are decoded again once the pulse is set.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DefReversePulses : AT_Wmbus_08.Registers.DefReversePulses
    {
        private readonly Pulse _pulse;

        /// <summary>
        /// The limits are evaluated on each access and not cached, so each read calls
        /// CalculateValue again.
        /// </summary>
        public override decimal MaxValue
        {
            get { return CalculateValue(0xFA); }
        }

        public override decimal MinValue
        {
            get { return CalculateValue(0x04); }
        }

        public override decimal DefaultValue
        {
            get { return CalculateValue(10); }
        }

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

            // The pulse weight is owned by the Pulse register, so assigning it here always throws.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public DefReversePulses(Pulse pulse)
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

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null)
            {
                // The handler is removed before it is added, so repeated failed decodes leave
                // exactly one subscription.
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
            // The range check runs after the pulse check, so an unread pulse reports the missing
            // register rather than a range error. With a known pulse, any value below the result
            // for 4 or above the result for 250 throws before it reaches the base encoder.
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentOutOfRangeException("value", String.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            }
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
