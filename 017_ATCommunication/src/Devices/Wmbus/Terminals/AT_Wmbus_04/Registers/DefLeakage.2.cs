/*
 * Makes the AT_Wmbus_08 leakage definition register refuse to decode or encode until the Pulse
 * register holds a value. When a decode fails, this register subscribes to Pulse's
 * PropertyChanged. The handler then decodes the stored raw Data again once Pulse changes, but only
 * if this register has already been read.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class DefLeakage : Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.DefLeakage
    {
        private readonly Pulse _pulse;

        /// <summary>
        /// Lists both Pulse and the base's ThresholdStop as registers this one depends on.
        /// </summary>
        public override IRegister[] IsDependentOn { get { return new IRegister[] {_pulse, ThresholdStop}; } }

        public DefLeakage(Pulse pulse, ThresholdStop thresholdStop)
            : base(thresholdStop)
        {
            _pulse = pulse;
            // The base constructor has already run with thresholdStop by the time this null check
            // throws.
            if (_pulse == null)
                throw new NullReferenceException();
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (_pulse.Value == null) {
                // Removing the handler before adding it keeps exactly one subscription, so
                // repeated failed decodes do not stack handlers or trigger duplicate re-decodes.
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
            if (IsRead)
                Decode(Data);
        }
    }
}
