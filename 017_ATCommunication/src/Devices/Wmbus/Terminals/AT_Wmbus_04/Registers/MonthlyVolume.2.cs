/*
 * Monthly volume register for AT_Wmbus_04 that reads its pulse weight from the Pulse register,
 * which is handed to the AT_Wmbus_08 base together with the device clock.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class MonthlyVolume : AT_Wmbus_08.Registers.MonthlyVolume
    {
        #region IsDependentOn

        /// <summary>
        /// Fetches the pulse from index 1 of the base's Notifiers and casts it to Pulse. This
        /// depends on the base keeping the constructor's pulse argument at that index.
        /// </summary>
        private Pulse Pulse { get { return (Pulse)Notifiers[1]; } }

        public override decimal PulseWeight {
            get {
                var pulse = Pulse;
                // Throws while Pulse has no value. This class adds no decode hook of its own.
                if (pulse.Value == null)
                    throw new AtValueFromRegisterIsNeededException(pulse.Number);
                return pulse.Value.PulseWeight;
            }
            protected set { throw new NotSupportedException(); }
        }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { Pulse, Clock }; }
        }

        #endregion

        public MonthlyVolume(AT_Wmbus_08.Registers.Clock deviceClock, Pulse pulse)
            : base(deviceClock, pulse)
        {
        }
    }
}
