/*
 * Exception carrying a manufacturer error byte; the message shows it as two uppercase hex digits,
 * so 10 becomes "0A", and ErrorCode keeps the raw byte.
 */
using System;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Exceptions
{
    public class ManufacturerResponseErrorCodeException: Exception
    {
        public ManufacturerResponseErrorCodeException(byte errorCode)
            : base(string.Format("Manufacturer error code {0:X2}", errorCode))
        {
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Error code
        /// </summary>
        public byte ErrorCode { get; private set; }
    }
}
