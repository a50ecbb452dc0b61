/*
 * Base for registers that hold a string of at most MaxCharactersCount characters. Length is not
 * fixed: it starts at the maximum and is reset to the actual size on every decode or encode.
 */
using System;
using System.Text;
using Apt.Utils.Conversion;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers
{
    /// <summary>
    /// Регистр, который может содержать только ASCII символов.
    /// </summary>
    public abstract class RegisterAsciiString : Register<String>
    {
        /// <summary>
        /// Максимально допустимое количество символов.
        /// </summary>
        public abstract Byte MaxCharactersCount {get;}

        /// <summary>
        /// Current byte length, which the last OnDecode or OnEncode call rewrites.
        /// </summary>
        System.Byte _length;
        /// <inheritdoc />
        public override byte Length
        {
            get { return _length; }
            set {return;}
        }

        #region Public and private fields, properties, constructor
        
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        protected RegisterAsciiString()
        {
            // Calls the derived override during construction, so subclasses must return a constant
            // that needs no instance state.
            _length = MaxCharactersCount;
        }
         
        #endregion

        #region Protected Methods
        
        /// <inheritdoc />
        protected override void ValidateOnEncode(String value)
        {
            // Counts .NET chars, so a 17-character name is rejected when MaxCharactersCount is 16.
            if (value.Length > MaxCharactersCount)
                throw new FormatException(string.Format("Invalid ASCII characters count, " +
                    "current count: {0}.", value.Length));
        }
        
        /// <inheritdoc />
        protected override String OnDecode(Byte[] data)
        {
            // получам количество ASCII символов и проверяем его на допустимость
            var asciiCharactersCount = Encoding.UTF8.GetCharCount(data, 0, data.Length);
            // The count uses UTF-8 rules, so a buffer of 20 ASCII bytes counts as 20 characters
            // and fails a 16-character limit.
            if (asciiCharactersCount > MaxCharactersCount)
                throw new FormatException(string.Format("Invalid ASCII characters count, " +
                    "current count: {0}.", asciiCharactersCount));

            // Must run before ToAsciiString, because the read length comes from Length. "ABC" sets
            // it to 3.
            _length =(byte) asciiCharactersCount;
            return data.ToAsciiString(0, Length);
        }

        /// <inheritdoc />
        protected override Byte[] OnEncode(String value)
        {
            // Length takes the produced byte count, so "ABC" leaves Length at 3.
            var buffer = value.GetBytes();
            _length = (byte)buffer.Length;
            return buffer;
        }
        #endregion
    }    
}
