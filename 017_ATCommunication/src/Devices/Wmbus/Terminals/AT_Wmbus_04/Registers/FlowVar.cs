/*
 * Makes the AT_Wmbus_08 flow-variation register, whose decoded value is a FlowVarData rather than
 * a number, depend on the shared Pulse register for its pulse weight. Both conversions check the
 * pulse value first and throw AtValueFromRegisterIsNeededException with the pulse register number
 * when it is missing. A decode rejected that way subscribes to the pulse's PropertyChanged event,
 * so the register's Data is decoded again once the pulse value is set.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class FlowVar : AT_Wmbus_08.Registers.FlowVar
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

            // Assignment is not allowed, because the pulse register is the only source of the
            // weight.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        public FlowVar(Pulse pulse)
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

        protected override FlowVarData OnDecode(byte[] data)
        {
            if (_pulse.Value == null)
            {
                // The remove-then-add pair keeps a single subscription, whatever the number of
                // early decode attempts.
                _pulse.PropertyChanged -= PulsePropertyChanged;
                _pulse.PropertyChanged += PulsePropertyChanged;
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnDecode(data);
        }

        protected override byte[] OnEncode(FlowVarData value)
        {
            if (_pulse.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(_pulse.Number);
            }
            return base.OnEncode(value);
        }

        private void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-decoding is skipped until this register itself has been read.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
