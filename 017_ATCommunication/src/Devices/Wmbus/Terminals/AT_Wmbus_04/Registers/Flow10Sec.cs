/*
 * Adapts the AT_Wmbus_08 ten-second flow register to take its pulse weight from the shared Pulse
 * register instead of holding one. Every encode and decode first checks that the pulse has a
 * value. A decode that finds it missing throws AtValueFromRegisterIsNeededException naming the
 * pulse register, and subscribes a handler so the stored bytes are decoded again once the pulse
 * value changes.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class Flow10Sec : AT_Wmbus_08.Registers.Flow10Sec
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

            // Writes are refused because the weight always comes from the current pulse value.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public Flow10Sec(Pulse pulse)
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
                // Unsubscribing first keeps exactly one handler attached across repeated early
                // decodes.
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
            // Re-decoding runs only when IsRead is set, so a pulse change before this register has
            // been read does nothing here.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
