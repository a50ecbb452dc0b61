/*
 * Adapts the AT_Wmbus_08 volume register so that its pulse weight comes from the shared Pulse
 * register rather than being stored here. Encoding and decoding both fail while the pulse has no
 * value. A decode that fails for that reason subscribes to the pulse's PropertyChanged event, so
 * the register's Data is decoded again when the pulse value is assigned.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class Volume : AT_Wmbus_08.Registers.Volume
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

            // The setter always throws, because the weight is read from the pulse value.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public Volume(Pulse pulse)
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
                // Removing the handler and then adding it guarantees a single subscription across
                // retries.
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
            // Re-decoding is limited to the case where this register has already been read.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
