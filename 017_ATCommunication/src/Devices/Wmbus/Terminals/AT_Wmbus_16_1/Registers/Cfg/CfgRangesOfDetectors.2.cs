namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg
{
    using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Data;
    using AT.Communication.Registers;

    /// <summary>
    /// Ranges of detectors register.
    /// </summary>
    public class CfgRangesOfDetectors : Register<RangesOfDetectors>
    {
        /// <summary>
        /// Gets the max value.
        /// </summary>
        /// <value>
        /// The max value.
        /// </value>
        public RangesOfDetectors MaxValue
        {
            get
            {
                // Every detector byte may take the full byte range, 0 to 255, with no ordering
                // enforced between Max and Min.
                return new RangesOfDetectors
                    {
                        Det1Max = 255,
                        Det1Min = 255,
                        Det2Max = 255,
                        Det2Min = 255,
                        Det3Max = 255,
                        Det3Min = 255
                    };
            }
        }

        /// <summary>
        /// Gets the min value.
        /// </summary>
        /// <value>
        /// The min value.
        /// </value>
        public RangesOfDetectors MinValue
        {
            get
            {
                return new RangesOfDetectors
                    {
                        Det1Max = 0,
                        Det1Min = 0,
                        Det2Max = 0,
                        Det2Min = 0,
                        Det3Max = 0,
                        Det3Min = 0,
                    };
            }
        }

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
                return 6;
            }

            set
            {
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
                return 0xB8;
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

        #endregion

        /// <summary>
        /// Called when [decode].
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>decoded value</returns>
        protected override RangesOfDetectors OnDecode(byte[] data)
        {
            // Byte order is Max then Min for each detector in turn. Encoding uses the same order,
            // so the two must change together.
            var result = new RangesOfDetectors
                {
                    Det1Max = data[0],
                    Det1Min = data[1],
                    Det2Max = data[2],
                    Det2Min = data[3],
                    Det3Max = data[4],
                    Det3Min = data[5],
                };

            return result;
        }

        /// <summary>
        /// Called when [encode].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// register value on data bytes
        /// </returns>
        protected override byte[] OnEncode(RangesOfDetectors value)
        {
            // Must match the byte order in OnDecode.
            var result = new[]
                {
                    value.Det1Max,
                    value.Det1Min,
                    value.Det2Max,
                    value.Det2Min,
                    value.Det3Max,
                    value.Det3Min
                };

            return result;
        }
    }
}
