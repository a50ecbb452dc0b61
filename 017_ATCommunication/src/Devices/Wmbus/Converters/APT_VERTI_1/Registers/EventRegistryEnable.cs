using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents event registry enable  register (RW 18 1).
    /// </summary>
    public class EventRegistryEnable : RegisterEvents
    {
        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            // Coding comes from RegisterEvents. This class sets the number and makes it writable,
            // unlike OngoingEvents.
            get { return 18; }
        }

        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly => false;
    }
}
