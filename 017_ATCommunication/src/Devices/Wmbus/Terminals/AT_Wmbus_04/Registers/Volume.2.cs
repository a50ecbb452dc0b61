/*
 * Adapts the AT_Wmbus_08 volume register so that its pulse weight comes from a Pulse register
 * instead of a fixed value. Decoding, encoding and PulseWeight all refuse to run while Pulse has
 * no value, throwing AtValueFromRegisterIsNeededException with the Pulse register number. A failed
 * decode also subscribes to Pulse changes, so the volume decodes again once the pulse is known.
 */
using System;
using System.ComponentModel;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Communication.Registers.Coders;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class Volume : Terminals.AT_Wmbus_08.Registers.Volume
    {
        ///<summary>
        ///Creates a new instance of the <see cref = "Volume" /> class.
        ///</summary>
        public Volume(Pulse pulse)
        {
            if (pulse == null)
            {
                throw new ArgumentNullException("pulse");
            }

            Pulse = pulse;
        }

        protected readonly Pulse Pulse;

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] {Pulse}; }
        }

        public override decimal MaxValue
        {
            get
            {
                // Finds the largest volume by converting Int32.MaxValue pulses, converting back to
                // a whole pulse count and recomputing. If rounding pushes the result above the
                // first bound, one pulse fewer is used.
                decimal maxValue = CalculateValue(Int32.MaxValue);

                var pulsesNumber = GetNumberOfPulses(maxValue);

                decimal value = CalculateValue(pulsesNumber);

                return value > maxValue ? CalculateValue(pulsesNumber - 1) : value;
            }
        }

        protected override decimal OnDecode(byte[] data)
        {
            if (Pulse.Value == null)
            {
                // Removing the handler first prevents duplicate handlers across repeated failed
                // decodes.
                Pulse.PropertyChanged -= PulsePropertyChanged;
                Pulse.PropertyChanged += PulsePropertyChanged;

                throw new AtValueFromRegisterIsNeededException(Pulse.Number);
            }

            return base.OnDecode(data);
        }

        /// <summary>
        /// Waga impulsu (m3) dla załączonego elementu pomiarowego
        /// </summary>
        public override decimal PulseWeight
        {
            get
            {
                if (Pulse.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(Pulse.Number);
                }

                return Pulse.Value.PulseWeight;
            }

            // The weight can only come from Pulse, so setting it is not supported.
            protected set { throw new NotSupportedException(); }
        }

        protected override byte[] OnEncode(decimal value)
        {
            if (Pulse.Value == null)
            {
                throw new AtValueFromRegisterIsNeededException(Pulse.Number);
            }

            return base.OnEncode(value);
        }

        void PulsePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsRead)
            {
                Decode(Data);
            }
        }
    }
}
