/*
 * Exception for a one-byte manufacturer error code from a response. The message shows the code as
 * two uppercase hex digits (10 gives "0A"), and the raw byte stays in ErrorCode.
 */
using System;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Exceptions
{
    #region Class ManufacturerResponseErrorCodeException

    public class ManufacturerResponseErrorCodeException : Exception
    {
        public ManufacturerResponseErrorCodeException(byte errorCode) : base(String.Format("Manufacturer error code {0:X2}", errorCode))
        {
            ErrorCode = errorCode;
        }

        public byte ErrorCode { get; private set; }
    }

    #endregion
}
