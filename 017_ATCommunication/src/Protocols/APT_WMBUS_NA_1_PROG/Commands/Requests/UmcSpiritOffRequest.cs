/*
 * Internal request UmcSpiritOff, which sends only the command byte and supplies no response.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    internal class UmcSpiritOffRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UmcSpiritOff;

        #endregion Public Properties
    }
}
