using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents on going  events register (R 16 1).
    /// </summary>
    public class OngoingEvents : RegisterEvents
    {
        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            // IsReadOnly is not overridden here, so it comes from RegisterEvents.
            get { return 16; }
        }
    }
}
