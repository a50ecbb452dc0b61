/*
 * Stop threshold register for AT_Wmbus_04 whose pulse weight comes from the Pulse register;
 * DefLeakage for this terminal lists it as a dependency. Both conversions throw while Pulse has no
 * value. A failed decode subscribes to Pulse so that, once this register has been read, its stored
 * Data is decoded again after Pulse changes.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class ThresholdStop : AT_Wmbus_08.Registers.ThresholdStop
    {
        private readonly Pulse _pulse;

        /// <summary>
        /// Unlike the other registers here, the weight is protected, so only this class and its
        /// subclasses can read it.
        /// </summary>
        protected override decimal PulseWeight {
            get {
                if (_pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                return _pulse.Value.PulseWeight;
            }
            // Setting the weight throws because the weight is only ever derived from Pulse.
            set { throw new NotSupportedException(); }
        }

        public ThresholdStop(Pulse pulse)
        {
            _pulse = pulse;
            // A null pulse throws at construction, so the other members use _pulse without checks.
            if (_pulse == null)
                throw new NullReferenceException();
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] { _pulse}; } }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // Removing before adding leaves one handler however many decodes fail.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Encoding checks Pulse but does not subscribe.
            if (_pulse.Value == null)
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler ignores which property changed and re-decodes on any Pulse notification
            // after a read.
            if (IsRead)
                Decode(Data);
        }
    }
}
