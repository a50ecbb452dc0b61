/*
 * Base for error registers of 2 or 3 bytes: a little-endian 16-bit error mask, optionally followed
 * by a GSM status byte. Length tracks whichever form was last decoded or encoded.
 */
using System;
using Apt.Utils.Conversion;
using AT.Communication.Registers;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.Data;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Ошибки гсм или ошибки приложения.
    /// </summary>
    public abstract class RegisterErrors : Register<Data.GsmErrors>
    {
        //Регистр может иметь различную длину
        System.Byte _length;
        /// <inheritdoc />
        public override Byte Length
        {
            get { return _length; }
            set { return; }
        }
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        protected RegisterErrors()
        {
            // Starts at the 3-byte form until data sets the length.
            _length = MaxLength;
        }
        /// <summary>
        /// Максимально возможная длина регистра.
        /// </summary>
        public Byte MaxLength { get { return 3; } }


        #region Private methods

        /// <inheritdoc />
        protected override Data.GsmErrors OnDecode(Byte[] data)
        {
            // Only 2- or 3-byte payloads are valid, and any other size raises FormatException
            // before Length changes.
            if (data.Length != 2 && data.Length != 3)
                throw new FormatException(string.Format("Invalid data length, current count: {0}.", data.Length));
            
            _length = (byte)data.Length;

            var errors = new Data.GsmErrors
                {
                    ErrorsMask = BitConverterExtension.ToUInt16(data, 0, true)
                };

            // The status is set only in the 3-byte form. Bytes 0x01 0x02 0x05 give mask 0x0201 and
            // status 5, while 0x01 0x02 leaves GsmStatus null.
            if (_length == 3)
                errors.GsmStatus = data[2];

            return errors;
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(Data.GsmErrors value)
        {
            Byte[] buffer;
            // The presence of GsmStatus selects the form: null writes only the 2 mask bytes, and a
            // value appends it as byte 2.
            if (value.GsmStatus.HasValue)
            {
                _length = 3;
                buffer = new Byte[3];

                value.ErrorsMask.GetBytes(true, buffer, 0);

                buffer[2] = value.GsmStatus.Value;
            }
            else
            {
                _length = 2;
                buffer = new Byte[2];

                value.ErrorsMask.GetBytes(true, buffer, 0);
            }

            return buffer;
        }
        #endregion
    }    
}
