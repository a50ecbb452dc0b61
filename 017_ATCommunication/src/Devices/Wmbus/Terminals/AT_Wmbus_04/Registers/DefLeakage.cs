/*
 * Extends the AT_Wmbus_08 leakage definition register so that it will not decode or encode until
 * the shared Pulse register holds a value. If a decode finds the pulse unread, it subscribes to
 * the pulse's change notification and throws. Once the pulse value changes, the handler decodes
 * the stored raw Data again, provided this register was already read.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DefLeakage : AT_Wmbus_08.Registers.DefLeakage
    {
        private readonly Pulse _pulse;

        public DefLeakage(Pulse pulse, ThresholdStop thresholdStop)
            : base(thresholdStop)
        {
            _pulse = pulse;

            if (_pulse == null)
            {
                throw new NullReferenceException();
            }
        }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { _pulse, ThresholdStop }; }
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null)
            {
                // Removing the handler before adding it leaves a single subscription, however many
                // times decoding is retried before the pulse is read.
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
            // A pulse change arriving before this register has been read is ignored here.
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
