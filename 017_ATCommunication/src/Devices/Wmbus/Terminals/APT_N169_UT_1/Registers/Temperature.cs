/*
 * Reads the current temperature from register 0x36, a read-only 16-bit manufacturer-specific
 * field, and splits its two bytes into a temperature and a correction. Writing is refused, because
 * OnEncode throws NotSupportedException. Only the temperature, in degrees Celsius, is exposed
 * through GetParameters.
 */
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Models.Parameters;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common;
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers
{
    /// <summary>
    /// Temperatura aktualna
    /// </summary>
    public class Temperature : WmbusRegister<TemperatureData>
    {
        #region Constructor + destructor

        /// <summary>
        /// Temperatura aktualna
        /// </summary>
        internal Temperature()
            : base()
        {

        }

        #endregion

        internal override VIF_CODES VifCode
        {
            get { return Communication.Protocols.Wmbus.Parameters.VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_16_BIT_INTEGER; }
        }

        /// <summary>
        /// Adres rejestru
        /// </summary>
        public override byte Number
        {
            get { return 0x36; }
        }

        /// <summary>
        /// Czy rejestr jest tylko do odczytu
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return true; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }


        /// <summary>
        /// Dekodowanie wartości z rejestru
        /// </summary>
        public override TemperatureData OnDecode(Parameter parameter)
        {
            // Uses the raw Data bytes rather than DataValue. The array needs at least two bytes,
            // or indexing bytes[1] throws IndexOutOfRangeException.
            var bytes = parameter.Data;

            // The second byte goes to Diagnostic.GetTemperatureCorrection. The first byte is used
            // as-is, so the temperature is an unsigned byte value from 0 to 255, with no sign or
            // scaling applied here.
            var correction = Diagnostic.GetTemperatureCorrection(bytes[1]);

            return new TemperatureData()
            {
                Temperature = bytes[0],
                TemperatureCorrection = correction
            };
        }

        /// <summary>
        /// Kodowanie wartości do rejestru
        /// </summary>
        protected override byte[] OnEncode(TemperatureData value)
        {
            // Any attempt to encode a value throws instead of producing bytes, so the register can
            // only be read.
            throw new NotSupportedException();
        }

        internal override bool HasInstantReadParameters
        {
            get { return true; }
        }

        /// <summary>
        /// Reports only Temperature, tagged with the Celsius unit. TemperatureCorrection is not
        /// included.
        /// </summary>
        public override ParameterBase[] GetParameters()
        {
            return new ParameterBase[]
            {
                new Numeric(Types.Temperature, Value.Temperature,
                    unit: AT.Models.Parameters.Units.TempC)
            };
        }
    }
}
