/*
 * Overrides the inherited temperature register with a 1-byte form that maps the raw byte linearly
 * to a temperature.
 */
using System.Diagnostics.Contracts;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_07.Registers
{
    public class Temperature : AT_Wmbus_08.Registers.Temperature
    {
        #region Overrides of AtRegisterBase<decimal>

        /// <summary>
        /// Długość rejestru.
        /// </summary>
        public override byte Length
        {
            get { return 1; }
        }

        #endregion

        #region Overrides of Registers.Temperature

        /// <summary>
        /// Dekodowanie rejestru.
        /// </summary>
        /// <param name="data">Kolekcja bajtów przechowywana w rejestrze.</param>
        /// <returns>Wartość rejestru.</returns>
        [Pure]
        protected override decimal OnDecode(byte[] data)
        {
            // Higher bytes give lower temperatures. Example: a byte of 68 gives -40 + 0.4 × 9.32 =
            // -36.272.
            return (decimal)(-40 + (68.4 - data[0]) * 9.32);
        }

        #endregion
    }
}
