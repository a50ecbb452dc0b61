namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    using System;
    using System.Linq;

    using AT.Communication.Registers;

    #region Using Directives

    #endregion

    /// <summary>
    /// The software version.
    /// </summary>
    internal class SoftwareVersion : Register<String>
    {
        /// <summary>
        /// Indicates whether the register is read only
        /// </summary>
        public override bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the number.
        /// </summary>
        public override byte Number
        {
            get { return 0x01; }
        }

        /// <summary>
        /// Length of the register data
        /// </summary>
        public override byte Length
        {
            get
            {
                return 4;
            }

            // ReSharper disable once ValueParameterNotUsed
            set { }
        }
        

#region Overrides of RegisterBase<string>
        /// <summary>
        /// Executes processing on decoding
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// decoded value
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">data</exception>
        protected override string OnDecode(byte[] data)
        {
            if (data.Length < Length)
                throw new ArgumentOutOfRangeException("data");
            
            return String.Join(".", data);

        }

        /// <summary>
        /// Executes processing on encoding
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// encoded byte array
        /// </returns>
        protected override byte[] OnEncode(string value)
        {
            var result = new byte[Length];
            // Parts beyond the fourth are ignored and missing parts stay 0, e.g. "1.2" gives
            // {1,2,0,0}. byte.Parse throws on a part that is not a number from 0 to 255.
            var parts = value.Split('.');
            for (int i = 0; i < parts.Length && i<result.Length; i++)
            {
                result[i] = byte.Parse(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// Advanced validation while encoding
        /// </summary>
        /// <param name="value">The value.</param>
        protected override void ValidateOnEncode(string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            base.ValidateOnEncode(value);
        }
#endregion
    }
}
