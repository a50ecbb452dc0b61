/*
 * Variant of the AT_Wmbus_08 SumMinPlus register whose pulse weight comes from the Pulse register
 * at each access. The event configuration provider is passed to the base, and the pulse is kept
 * locally. Until Pulse has a value, both conversions throw AtValueFromRegisterIsNeededException
 * with Pulse's number. A failed decode hooks Pulse so that, after this register has been read, its
 * Data is decoded again on the next Pulse change.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class SumMinPlus : AT_Wmbus_08.Registers.SumMinPlus
    {
        private readonly Pulse _pulse;

        public override decimal PulseWeight {
            get {
                if (_pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(_pulse.Number);
                // Returns Pulse's current weight, so conversions follow the latest Pulse value.
                return _pulse.Value.PulseWeight;
            }
            protected set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Internal constructor. The base receives deviceEvents before pulse is checked for null.
        /// </summary>
        internal SumMinPlus(Pulse pulse, IEventTypeConfigurationProvider deviceEvents)
            : base(deviceEvents)
        {
            _pulse = pulse;
            if (_pulse == null)
                throw new NullReferenceException();
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] {_pulse}; } }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // The unsubscribe keeps the following subscribe from adding a second copy of the
                // handler.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Encoding fails the same way but leaves Pulse's event alone.
            if (_pulse.Value == null)
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-decodes on any Pulse property change once IsRead is set.
            if (IsRead)
                Decode(Data);
        }
    }
}
