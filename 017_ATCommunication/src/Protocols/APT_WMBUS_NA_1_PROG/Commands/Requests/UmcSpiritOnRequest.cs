/*
 * Request UmcSpiritOn, encoded as the command byte alone, with no response object supplied.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UmcSpiritOnRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcSpiritOn;

        #endregion Public Properties
    }
}
