/*
 * Adapts the AT_Wmbus_08 register for the positive maximum sum, which also takes the device-events
 * provider, so that its pulse weight is read from the shared Pulse register. Decoding and encoding
 * throw AtValueFromRegisterIsNeededException while the pulse is unset. A decode refused that way
 * subscribes to the pulse's PropertyChanged event, so the stored bytes are decoded again once the
 * pulse value arrives.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Events;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class SumMaxPlus : AT_Wmbus_08.Registers.SumMaxPlus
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

            // The setter always throws, because the weight always comes from the pulse.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The constructor is internal, so instances are built inside this assembly, as
        /// RegistersCollection does with the shared pulse and events registers.
        /// </summary>
        internal SumMaxPlus(Pulse pulse, IEventTypeConfigurationProvider deviceEvents)
            : base(deviceEvents)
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
                // Detaching before attaching keeps exactly one handler however often decoding
                // fails early.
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
            // The handler re-decodes only data this register has actually read.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
