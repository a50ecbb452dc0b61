/*
 * Register 48 holds two battery voltages, one byte each, scaled by 21.1. It exposes them as the
 * Battery and BatteryVcc parameters in volts and marks them for instant reads.
 */
using System.Diagnostics.Contracts;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    /// <summary>
    /// Napięcie baterii
    /// </summary>
    public class Voltages12 : AT_Wmbus_08.Registers.Voltages
    {
        #region Overrides of AtRegisterBase<decimal[]>

        /// <summary>
        /// Długość rejestru
        /// </summary>
        public override byte Length
        {
            get { return 2; }
        }

        /// <summary>
        /// Numer rejestru
        /// </summary>
        public override byte Number
        {
            get { return 48; }
        }

        /// <summary>
        /// Dekodowanie tablicy bajtów do wartości rejestru.
        /// </summary>
        /// <param name="data">Ciąg bajtów</param>
        /// <returns>Wartość rejestru</returns>
        [Pure]
        protected override decimal[] OnDecode(byte[] data)
        {
            // Each byte is divided by 21.1 and rounded to two decimals. Example: 63 / 21.1 =
            // 2.9857…, which gives 2.99 V.
            return new[]
                   {
                       ((data[0])/(decimal) 21.1).Round(2),
                       ((data[1])/(decimal) 21.1).Round(2)
                   };
        }

        /// <summary>
        /// Kodowanie wartości rejestru do tablicy bajtów.
        /// </summary>
        /// <param name="value">Wartość rejestru</param>
        /// <returns>Ciąg bajtów</returns>
        [Pure]
        protected override byte[] OnEncode(decimal[] value)
        {
            const decimal multiplier = (decimal) 21.1;
            // Multiplying by 21.1 reverses the decode step, and the cast to byte drops the
            // fraction. Example: 2.99 × 21.1 = 63.089, which encodes as 63.
            return new[]
                   {
                       (byte) (value[0]*multiplier),
                       (byte) (value[1]*multiplier)
                   };
        }

        public override ParameterBase[] GetParameters()
        {
            // Reads Value, so a decoded or assigned value must be present before this is called.
            // Index 0 becomes Battery and index 1 becomes BatteryVcc.
            return new ParameterBase[]
                   {
                       new Numeric(Types.Battery, Value[0], unit: Units.V),
                       new Numeric(Types.BatteryVcc, Value[1], unit: Units.V),
                   };
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        #endregion
    }
}
