using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
    /// <summary>
    /// No header application data with addition byte before the common list
    /// </summary>
    public class NoHeaderApplicationErrorData : NoHeaderApplicationData, IApplicationErrorData
    {
        #region IApplicationErrorData

        /// <summary>
        /// Gets the general application error
        /// </summary>
        public GeneralApplicationErrorCode? GeneralApplicationError { get; private set; }

        #endregion

        #region Cotr

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ciField">CI field</param>
        /// <param name="dataBlocks">Data blocks</param>
        public NoHeaderApplicationErrorData(CiFieldTypes ciField, DataBlock[] dataBlocks)
            : base(ciField, dataBlocks)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ciField">CI field</param>
        /// <param name="parameters">Link layer parameters</param>
        public NoHeaderApplicationErrorData(CiFieldTypes ciField, ParametersCollection parameters)
            : base(ciField, parameters)
        {
        }

        /// <summary>
        /// Parse the data
        /// </summary>
        /// <param name="data">Data to parse</param>
        /// <param name="startIndex">Start index in data</param>
        /// <param name="size">Size of data</param>
        protected override void DecodeData(byte[] data, int startIndex, int size)
        {
            // An empty or negative size returns at once, leaving GeneralApplicationError null and
            // decoding no records.
            if (size <= 0)
            {
                return;
            }
            
            //in some cases the application error record data block is located right
            //at the beginning, decoding will fail, parsing for error code manually.
            if (data[startIndex] != 0x2F)
            {
                // The cast keeps any byte value, including one the enum does not name. Any first
                // byte other than the 0x2F filler is taken as the error.
                this.GeneralApplicationError = (GeneralApplicationErrorCode)data[startIndex];

                // A one-byte payload sets only the error. For example, size 3 from index 0 decodes
                // records from index 1 over 2 bytes.
                if (size - 1 > 0)
                {
                    base.DecodeData(data, startIndex + 1, size - 1);
                }
            }
            else
            {
                // A leading filler means there is no error byte, so the property stays null and
                // the whole span is decoded as records.
                base.DecodeData(data, startIndex, size);
            }
        }
        #endregion
    }
}
