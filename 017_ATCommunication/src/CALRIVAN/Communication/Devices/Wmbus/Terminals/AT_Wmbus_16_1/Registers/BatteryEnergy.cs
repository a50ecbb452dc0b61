/*
 * Read-only register 0x42 that turns a four-byte raw counter into a battery energy value in
 * milliamperes and exposes it as one numeric parameter. Encoding is refused, and the register is
 * flagged for frequent instant reads.
 */
using CALRIVAN.Communication.Registers;
using CALRIVAN.Conversion;
using CALRIVAN.Models.Parameters;
using CALRIVAN.Utils;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers
{
    public class BatteryEnergy : Register<decimal>
    {
        public SiPrefixes UnitPrefix
        {
            get { return SiPrefixes.Mili; }
        }
        public Units Unit
        {
            get { return Units.Ampers; }
        }
        public int DecimalPlaces
        {
            get { return 1; }
        }


        public override decimal Value { get; protected set; }
        /// <summary>
        /// The setter ignores assignments, so the length stays fixed at four bytes, matching the
        /// UInt32 read in OnDecode.
        /// </summary>
        public override byte Length { get { return 4; } set { } }
        public override byte Number { get { return 0x42; } }
        public override bool IsReadOnly { get { return true; } }

        #region Methods

        /// <summary>
        /// Decode data
        /// </summary>
        /// <param name="data"></param>
        protected override decimal OnDecode(byte[] data)
        {
            // Scales the raw UInt32 by 466.03/65536000 and then applies Round(1); for example, raw
            // 1000000 gives about 7.111, which is reported as 7.1.
            return ((decimal)BitConverterExtension.ToUInt32(data, 0, true) * 466.03m / 65536000).Round(1);
        }


        /// <summary>
        /// Encode data
        /// </summary>
        protected override byte[] OnEncode(decimal value)
        {
            throw new System.NotSupportedException();
        }


        /// <summary>
        /// Get data as parameter
        /// </summary>
        /// <returns></returns>
        public override ParameterBase[] GetParameters()
        {
            // Reports the decoded Value with the same milli prefix and ampere unit that UnitPrefix
            // and Unit return.
            return new ParameterBase[]
                {
                    new Numeric(Types.BatteryState, Value, SiPrefixes.Mili, Units.Ampers)
                };
        }
        /// <summary>
        /// Need instant read values (for frequent value reading)
        /// </summary>
        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        #endregion
    }
}
