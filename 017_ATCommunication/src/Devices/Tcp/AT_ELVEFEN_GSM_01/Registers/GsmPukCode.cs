/*
 * Writable ASCII register 0x21 holding the SIM PUK code. RegisterAsciiString does the coding and
 * limits the string to 8 characters.
 */
using System;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Пук-код в виде ASCII строки.
    /// </summary>
    public class GsmPukCode : RegisterAsciiString
    {
        #region Public and private fields, properties, constructor

        /// <inheritdoc />
        public override Byte Number
        {
            get { return 0x21; }
        }

        /// <inheritdoc />
        public override Boolean IsReadOnly
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override Byte MaxCharactersCount
        {
            // Also the initial Length until a decode or encode replaces it.
            get { return 8; }
        }
        #endregion
    }    
}
