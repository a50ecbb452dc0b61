using System;
using AT.Communication.Registers;
using AT.Meters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>Minimalne napięcie wyłączenia urządzenia [mV].</summary>    
    public class DefVoltageThreshold : Register<decimal>
    {
        #region Overrides of Register<decimal>

        /// <summary>Wartość domyślna parametru rejestru.</summary>
        public decimal DefaultValue => CalculateValue(43);

        /// <summary>Maksymalna wartość/stan parametru rejestru.</summary>
        public decimal MaxValue => CalculateValue(63);

        /// <summary>Minimalna wartość/stan parametru rejestru.</summary>
        public decimal MinValue => CalculateValue(43);

        /// <summary>Rejestru numer.</summary>
        public override byte Number => 0x32;

        ///<summary>True jeżeli interfejs rejestru jest tylko do odczytu; w przeciwnym przypadku False.</summary>
        public override bool IsReadOnly => false;

        /// <summary>Długość wartości rejestru (DATA).</summary>
        public override byte Length
        {
            get { return 1; }
            set { } // ReSharper disable once RedundantJumpStatement
        }

        /// <summary>
        /// One raw step is 1/21.1. For example raw 43 gives about 2.04 and raw 63 gives about 2.99.
        /// </summary>
        private decimal CalculateValue(byte data)
            => (decimal) (data/21.1);

        protected override decimal OnDecode(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // Only the first byte is used, matching a Length of 1.
            return CalculateValue(data[0]);
        }

        protected override byte[] OnEncode(decimal value)
        {
            // Values outside the range from raw 43 to raw 63 are rejected before encoding.
            if (value < MinValue || value > MaxValue)
                throw new ArgumentOutOfRangeException(nameof(value), $"value must be in range <{MinValue}, {MaxValue}>");
            // The cast truncates, so a value between steps encodes to the lower raw byte.
            return new[] {(byte) (value*21.1m)};
        }

        #endregion
    }
}
