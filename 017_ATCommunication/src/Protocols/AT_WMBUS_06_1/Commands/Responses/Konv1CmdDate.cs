/*
 * Parses the hub's date reply into HubDate.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
   /// <summary>
    /// Query actual hub module date.
    /// </summary>
    public class Konv1CmdDate : Data.CommandDataResponse
    {
        #region Properties

        public DateTime HubDate { get; private set; }

        public override string Code { get { return "#date"; } }

        #endregion

        protected override void OnDecode(string encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");
            
            // Surrounding whitespace, such as a trailing carriage return, is trimmed first. The
            // rest must match "yyyy-MM-dd" exactly in the current culture, or ParseExact throws
            // and Decode forwards the exception.
            HubDate = DateTime.ParseExact(encodedData.Trim(), "yyyy-MM-dd", null);
        }
    }
}
