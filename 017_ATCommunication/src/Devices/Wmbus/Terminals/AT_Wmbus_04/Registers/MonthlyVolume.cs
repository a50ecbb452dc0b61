/*
 * Specialises the AT_Wmbus_08 monthly volume register so that its pulse weight comes from the
 * Pulse register. It reaches that register through the notifiers handed to the base constructor
 * rather than through a field of its own. Unlike the sibling registers, it subscribes to no pulse
 * change here.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_04.Registers
{
    public class MonthlyVolume : AT_Wmbus_08.Registers.MonthlyVolume
    {
        /// <summary>
        /// Assumes that Notifiers keeps the base constructor's argument order, so index 1 is the
        /// pulse passed second; reordering those arguments would break the cast.
        /// </summary>
        private Pulse Pulse { get { return (Pulse)Notifiers[1]; } }

        public override decimal PulseWeight
        {
            get
            {
                var pulse = Pulse;
                if (pulse.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(pulse.Number);
                }
                return pulse.Value.PulseWeight;
            }

            protected set
            {
                throw new System.NotSupportedException();
            }
        }

        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { Pulse, Clock }; }
        }

        public MonthlyVolume(Clock deviceClock, Pulse pulse)
            : base(deviceClock, pulse) { }
    }
}
