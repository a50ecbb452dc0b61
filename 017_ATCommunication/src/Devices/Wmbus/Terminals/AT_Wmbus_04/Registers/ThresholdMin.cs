/*
 * Minimum threshold register for AT_Wmbus_04 that reads its pulse weight from the Pulse register
 * on each access. Decoding and encoding throw AtValueFromRegisterIsNeededException while Pulse has
 * no value. A failed decode also hooks Pulse's PropertyChanged, whose handler decodes the stored
 * Data again once this register has been read.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class ThresholdMin : AT_Wmbus_08.Registers.ThresholdMin
    {
        private readonly Pulse _pulse;

        public override decimal PulseWeight {
            get {
                if (_pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                // The weight tracks the current Pulse value rather than a stored copy.
                return _pulse.Value.PulseWeight;
            }
            // The weight cannot be set here because Pulse is its only source.
            protected set { throw new NotSupportedException(); }
        }

        public ThresholdMin(Pulse pulse)
        {
            _pulse = pulse;
            // Rejecting null here lets every later member use _pulse unchecked.
            if (_pulse == null)
                throw new NullReferenceException();
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] {_pulse}; } }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // The remove-then-add pair prevents duplicate handlers after repeated failures.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Encoding shares the precondition but arms no re-decode.
            if (_pulse.Value == null)
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs Decode on the held Data for any Pulse change, but only once IsRead is set.
            if (IsRead)
                Decode(Data);
        }
    }
}
