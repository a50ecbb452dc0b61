/*
 * Request UscHallClear, sent as the command byte alone, with no response object supplied.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UscHallClearRequest : RequestBase
    {
        #region Public Properties

        public override RequestTypes Type => RequestTypes.UscHallClear;

        #endregion Public Properties
    }
}
