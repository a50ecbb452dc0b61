/*
 * Peak-flow register for AT_Wmbus_04 at register number 42, whose pulse weight is taken from the
 * Pulse register. Without a Pulse value, decoding and encoding throw
 * AtValueFromRegisterIsNeededException carrying Pulse's number. Decoding also hooks Pulse's
 * PropertyChanged, and the handler decodes the held Data again once this register has been read.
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

        public override decimal PulseWeight {
            get {
                if (_pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                // Returns Pulse's current weight on each call, so a new Pulse value changes later
                // conversions.
                return _pulse.Value.PulseWeight;
            }
            protected set { throw new NotSupportedException(); }
        }

        public FlowPeak(Pulse pulse)
        {
            _pulse = pulse;
            // A null pulse is rejected at construction, so the other members dereference _pulse
            // without their own checks.
            if (_pulse == null)
                throw new NullReferenceException();
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] {_pulse}; } }

        /// <summary>
        /// Replaces the base register number with 42 for this terminal.
        /// </summary>
        public override byte Number { get { return 42; } }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // The remove-then-add pair keeps a single subscription across repeated failures.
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
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change notification from Pulse triggers the re-decode, whichever property it
            // names.
            if (IsRead)
                Decode(Data);
        }
    }
}
