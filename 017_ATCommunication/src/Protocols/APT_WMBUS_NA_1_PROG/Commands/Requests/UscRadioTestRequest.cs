/*
 * Radio test request whose command byte depends on the mode given at construction. It sends no
 * payload and supplies a new UscRadioTestResponse for the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UscRadioTestRequest : RequestBase
    {
        #region Private Fields

        private readonly Mode _mode;

        #endregion Private Fields

        #region Public Constructors

        public UscRadioTestRequest(Mode mode)
        {
            _mode = mode;

            // Sets this request's Timeout to one second.
            Timeout = new TimeSpan(0, 0, 0, 1);
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Mode.Rx selects UscTestRadioRx, and any other value, including Tx, selects
        /// UscTestRadioTx.
        /// </summary>
        public override RequestTypes Type => _mode == Mode.Rx ? RequestTypes.UscTestRadioRx : RequestTypes.UscTestRadioTx;

        #endregion Public Properties

        #region Public Methods

        public override ResponseBase GetResponse()
        {
            return new UscRadioTestResponse();
        }

        #endregion Public Methods

        #region Public Enums

        public enum Mode
        {
            Rx,
            Tx
        }

        #endregion Public Enums
    }
}
