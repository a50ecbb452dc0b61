using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Tcp.APT_GSM_UT_1.Registers.Bases
{
    /// <summary>
    /// Rejestr zawierajacy ciąg znaków ASCII.
    /// </summary>
    public abstract class RegisterAsciiStringBase : Register<String>
    {
        /// <summary>
        /// Tracks the byte count of the last decode or encode, so Length follows the actual content
        /// rather than staying at the maximum.
        /// </summary>
        private byte _length;

        /// <summary>
        /// Maksymalna liczba znaków w ciągu.
        /// </summary>
        public abstract byte MaxCharactersCount { get; }

        /// <summary>
        /// Minimalna liczba znaków w ciągu.
        /// </summary>
        public abstract byte MinCharactersCount { get; }

        public override byte Length
        {
            get { return _length; }
            set { }
        }

        /// <summary>
        /// MaxCharactersCount is virtual and called from the base constructor, so an override must
        /// not depend on fields that the derived constructor sets.
        /// </summary>
        protected RegisterAsciiStringBase()
        {
            _length = MaxCharactersCount;
        }

        /// <summary>
        /// Waliduje przesłaną wartość koduowaną.
        /// </summary>
        protected override void ValidateOnEncode(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The bounds are inclusive. With Min 0 and Max 16, lengths 0 to 16 pass.
            if (value.Length < MinCharactersCount || value.Length > MaxCharactersCount)
            {
                throw new FormatException(String.Format("Invalid ASCII characters count, current count: {0}.", value.Length));
            }

            foreach (char letter in value)
            {
                if (letter >= 128)
                {
                    throw new FormatException(String.Format("Invalid character: {0}", letter));
                }
            }
        }

        /// <summary>
        /// Dekoduje ciąg bajtów do wartości rejestru.
        /// </summary>
        protected override string OnDecode(byte[] data)
        {
            // Accepts whatever length arrives and records it as the new Length.
            _length = (byte)data.Length;
            return data.ToAsciiString(0, _length);
        }

        /// <summary>
        /// Koduje wartość do ciągu bajtów.
        /// </summary>
        protected override byte[] OnEncode(string value)
        {
            // Relies on ValidateOnEncode having limited the string to ASCII, so the byte count
            // equals the character count.
            byte[] result = value.GetBytes();
            _length = (byte)result.Length;
            return result;
        }
    }
}
