/*
 * Reverse-pulse definition register for AT_Wmbus_04 that takes its pulse weight from the Pulse
 * register instead of storing one. Its limits and default are fixed raw figures passed through the
 * base's CalculateValue, and encoding rejects values outside those limits. Decoding without a
 * Pulse value subscribes to Pulse changes and then throws. The handler decodes the held Data again
 * once this register has been read.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DefReversePulses : Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DefReversePulses
    {
        private readonly Pulse _pulse;

        /// <summary>
        /// The bounds come from raw counts 4 and 250 and the default from 10, each converted by
        /// CalculateValue on every get.
        /// </summary>
        public override decimal MaxValue { get { return CalculateValue(250); } }

        public override decimal MinValue { get { return CalculateValue(4); } }

        public override decimal DefaultValue { get { return CalculateValue(10); } }

        public override decimal PulseWeight
        {
            get {
                if (_pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                return _pulse.Value.PulseWeight;
            }
            // The weight is derived only from Pulse, so any attempt to set it throws.
            protected set { throw new NotSupportedException(); }
        }

        public DefReversePulses(Pulse pulse)
        {
            _pulse = pulse;
            if (_pulse == null)
                throw new NullReferenceException();
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] {_pulse}; } }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // Removing and then adding leaves one handler, however many decodes have failed.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (_pulse.Value == null)
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            // This check runs after the Pulse test, so a missing pulse is reported before a range
            // error. For example, a value below CalculateValue(4) fails with the message "value
            // must be in range <min, max>" showing both computed limits.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentOutOfRangeException("value", string.Format("value must be in range <{0}, {1}>", MinValue, MaxValue));
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler ignores which property changed and re-decodes on any notification from
            // Pulse.
            if (IsRead)
                Decode(Data);
        }
    }
}
