/*
 * Request UscSetClockSignalOut, carrying one flag byte chosen at construction. GetResponse is not
 * overridden, so no response object is supplied.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public class UscClockRequest : RequestBase
    {
        #region Private Fields

        private readonly bool _setClockOn;

        #endregion Private Fields

        #region Public Constructors

        public UscClockRequest(bool setClockOn)
        {
            _setClockOn = setClockOn;
        }

        #endregion Public Constructors

        #region Public Properties

        public override RequestTypes Type => RequestTypes.UscSetClockSignalOut;

        #endregion Public Properties

        #region Protected Methods

        protected override byte[] EncodeCommandData()
        {
            // True encodes as 1 and false as 0, giving the frame {type, 1} or {type, 0}.
            return new[] { (byte)(_setClockOn ? 1 : 0) };
        }

        #endregion Protected Methods
    }
}
