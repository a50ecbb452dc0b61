namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using System.Globalization;

    using AT.Models.Parameters;
    using AT.Communication.Registers;

    /// <summary>
    /// Manufacturer number register.
    /// </summary>
    public class CfgManufacturerNumber : RegisterUInt32
    {
       #region IRegister properties

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public override byte Length
        {
            get
            {
                return 4;
            }
        }

        /// <summary>
        /// Gets the register number.
        /// </summary>
        /// <value>
        /// The register number.
        /// </value>
        public override byte Number
        {
            get
            {
                return 0xA0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is little endian.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is little endian; otherwise, <c>false</c>.
        /// </value>
        public override bool IsLittleEndian
        {
            get
            {
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns>
        /// collection of parameters
        /// </returns>
        public override ParameterBase[] GetParameters()
        {
            // The number is reported as the meter fabrication number parameter, read as an
            // invariant-culture string.
            return new[]
                {
                    new Alphanumeric(
                        Types.MeterFabricalNumber, 
                        Value.ToString(CultureInfo.InvariantCulture), 
                        "1",
                        null)
                };
        }

        #region Overides of Register

        /// <summary>
        /// Gets a value indicating whether this instance has instant read parameters.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has instant read parameters; otherwise, <c>false</c>.
        /// </value>
        internal override bool HasInstantReadParameters
        {
            get
            {
                // The manufacturer number is included in instant reads.
                return true;
            }
        }

        #endregion
    }
}
