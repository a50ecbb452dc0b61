using System;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    /// <summary>
    /// Query the number of address entries in the converter.
    /// </summary>
    public class Konv1CmdCountAddress : Data.CommandDataResponse
    {
        #region Properties

        /// <summary>
        /// Gets the number of internal address.
        /// </summary>
        public int AddressCount { get; private set; }

        public override string Code
        {
            get { return "#countaddresses"; }
        }

        #endregion

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            
            // Empty text is rejected here. int.Parse then takes the whole text, so any non-numeric
            // content throws and Decode records it.
            if (encodedData.Length == 0)
                throw new ArgumentOutOfRangeException("encodedData");

            AddressCount = int.Parse(encodedData);
        }
    }
}
