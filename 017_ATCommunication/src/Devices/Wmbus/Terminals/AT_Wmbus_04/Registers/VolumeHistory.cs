/*
 * Volume history register whose pulse weight is read from a Pulse register; while Pulse has no
 * value, it throws AtValueFromRegisterIsNeededException with that register's number.
 */
using System;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class VolumeHistory : Terminals.AT_Wmbus_08.Registers.VolumeHistory
    {
        ///<summary>
        ///Creates a new instance of the <see cref = "VolumeHistory" /> class.
        ///</summary>
        public VolumeHistory(Terminals.AT_Wmbus_08.Registers.Clock deviceClock, Pulse pulse)
            : base(deviceClock, pulse)
        {
        }

        Pulse Pulse
        {
            // Casts the base class's Notifiers entry at index 1 to Pulse.
            get { return (Pulse)Notifiers[1]; }
        }

        public override IRegister[] IsDependentOn
        {
            // Declares both Pulse and Clock as registers this one depends on.
            get { return new IRegister[] {Pulse, Clock}; }
        }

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

            protected set { throw new NotSupportedException(); }
        }
    }
}
