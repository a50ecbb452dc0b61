/*
 * Response UfrmNoErrors carrying no data. DecodeCommandData ignores any bytes it receives and
 * EncodeCommandData adds none, so the response is identified by its type alone.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UfrmNoErrorsResponse : ResponseBase
    {
        #region Public Properties

        public override ResponseTypes Type => ResponseTypes.UfrmNoErrors;

        #endregion Public Properties

        #region Protected Methods

        protected override void DecodeCommandData(byte[] responseData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            return new byte[] { };
        }

        #endregion Protected Methods
    }
}
