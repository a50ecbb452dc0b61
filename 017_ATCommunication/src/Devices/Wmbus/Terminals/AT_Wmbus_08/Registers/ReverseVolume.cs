/*
 * Reuses the Volume register's decoding under register number 3. Its pulse count and value are
 * reported as the reverse pulse count and reverse volume parameters.
 */
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers
{
    /// <summary>
    /// ????? przep?yw zmieniony w podan? wielokrotno?? impulsu.
    /// </summary>
    public class ReverseVolume : Volume
    {
        public override byte Number
        {
            get
            {
                return 0x03; //3
            }
        }

        public ReverseVolume(decimal pulseWeight) : base(pulseWeight)
        {
        }

        protected ReverseVolume() :base()
        {
            
        }

        /// <summary>
        /// Both parameters come from the inherited NumberOfPulses and Value, with the volume in
        /// cubic metres, and are also offered as instant-read parameters.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[] {
                new Numeric(Types.ReverseNumberOfPulses,NumberOfPulses,"1.1"),
                new Numeric(Types.ReverseVolume, Value, null, Units.M3, "1.1")
            };
        }

        internal override bool HasInstantReadParameters
        {
            get
            {
                return true;
            }
        }
    }
}
