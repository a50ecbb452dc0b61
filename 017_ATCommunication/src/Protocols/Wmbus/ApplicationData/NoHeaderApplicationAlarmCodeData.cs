using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Protocols.Wmbus.ApplicationData
{
    /// <summary>
    /// No header application data with addition byte before the common list
    /// </summary>
    public class NoHeaderApplicationAlarmCodeData : NoHeaderApplicationData, IApplicationAlarmCodeData
    {
        #region IApplicationAlarmCodeData

        /// <summary>
        /// Gets the alarm code
        /// </summary>
        public byte? AlarmCode { get; private set; }

        #endregion

        #region Cotr

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ciField">CI field</param>
        /// <param name="dataBlocks">Data blocks</param>
        public NoHeaderApplicationAlarmCodeData(CiFieldTypes ciField, DataBlock[] dataBlocks)
            : base(ciField, dataBlocks)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ciField">CI field</param>
        /// <param name="parameters">Link layer parameters</param>
        public NoHeaderApplicationAlarmCodeData(CiFieldTypes ciField, ParametersCollection parameters)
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
            // An empty or negative size returns at once, leaving AlarmCode null and decoding no
            // records.
            if (size <= 0)
            {
                return;
            }

            //in some cases the application error record data block is located right
            //at the beginning, decoding will fail, parsing for error code manually.
            if (data[startIndex] != 0x2F)
            {
                // Any first byte other than the 0x2F filler is taken as the alarm code, whatever
                // its value.
                this.AlarmCode = data[startIndex];

                // A one-byte payload sets only the code. For example, size 5 from index 10 decodes
                // records from index 11 over 4 bytes.
                if (size - 1 > 0)
                {
                    base.DecodeData(data, startIndex + 1, size - 1);
                }
            }
            else
            {
                // A leading filler means there is no alarm byte. AlarmCode stays null and the
                // whole span, filler included, goes to the record decoder.
                base.DecodeData(data, startIndex, size);
            }
        }
        #endregion
    }
}
