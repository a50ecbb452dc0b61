using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    /// <summary>
    /// <see cref="Register.ProcessorResetEvent" /> encoder and decoder.
    /// </summary>
    public class EeReset : IRegister
    {
        /// <summary>
        /// Wire size is five bytes: one full byte for AllResets, then four bytes that each pack two
        /// 4-bit counters.
        /// </summary>
        int IRegister.DataLength => 5;

        Register IRegister.Register => Register.ProcessorResetEvent;

        /// <summary>
        /// All resets events counter.
        /// </summary>
        public byte AllResets { get; }

        /// <summary>
        /// BOR resets.
        /// </summary>
        public byte BorResets { get; }

        /// <summary>
        /// WDG resets.
        /// </summary>
        public byte WdgResets { get; }

        /// <summary>
        /// IWDG resets.
        /// </summary>
        public byte IwdgResets { get; }

        /// <summary>
        /// ILLPWR resets.
        /// </summary>
        public byte IllpwrResets { get; }

        /// <summary>
        /// SOFT resets.
        /// </summary>
        public byte SoftResets { get; }

        /// <summary>
        /// PIN resets.
        /// </summary>
        public byte PinResets { get; }

        /// <summary>
        /// ND resets.
        /// </summary>
        public byte ObResets { get; }

        /// <summary>
        /// RADIO resets.
        /// </summary>
        public byte RadioResets { get; }

        /// <summary>
        /// Creates new instance of the <see cref="EeReset" />.
        /// </summary>
        /// <param name="allResets">All resets events counter.</param>
        /// <param name="borResets">BOR resets.</param>
        /// <param name="wdgResets">WDG resets.</param>
        /// <param name="iwdgResets">IWDG resets.</param>
        /// <param name="illpwrResets">ILLPWR resets.</param>
        /// <param name="softResets">SOFT resets.</param>
        /// <param name="pinResets">PIN resets.</param>
        /// <param name="obResets">ND resets.</param>
        /// <param name="radioResets">RADIO resets.</param>
        public EeReset(byte allResets, byte borResets, byte wdgResets, byte iwdgResets, byte illpwrResets, byte softResets, byte pinResets,
            byte obResets, byte radioResets)
        {
            // The nibble counters are not range-checked here. A value above 15 is stored as given
            // but loses its high bits when encoded.
            AllResets = allResets;
            BorResets = borResets;
            WdgResets = wdgResets;
            IwdgResets = iwdgResets;
            IllpwrResets = illpwrResets;
            SoftResets = softResets;
            PinResets = pinResets;
            ObResets = obResets;
            RadioResets = radioResets;
        }

        /// <summary>
        /// Decodes <see cref="Register.ProcessorResetEvent" /> from given data.
        /// </summary>
        /// <param name="encodedData">Data to decode.</param>
        /// <param name="index">Decoding offset.</param>
        /// <returns>Decoded <see cref="EeReset" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public static EeReset Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // All five bytes are checked before any read, so a short buffer fails before anything
            // is decoded.
            if (index < 0 || encodedData.Length < index + 5)
                throw new ArgumentException(nameof(index));

            // Byte 0 is the total, and bytes 1 to 4 each hold two counters with the high nibble
            // first. For example, byte 1 = 0x3A gives BorResets 3 and WdgResets 10, so every
            // nibble counter decodes to 0..15.
            return new EeReset(
                encodedData[index],
                (byte) ((encodedData[index + 1] >> 4) & 0x0f),
                (byte) (encodedData[index + 1] & 0x0f),
                (byte) ((encodedData[index + 2] >> 4) & 0x0f),
                (byte) (encodedData[index + 2] & 0x0f),
                (byte) ((encodedData[index + 3] >> 4) & 0x0f),
                (byte) (encodedData[index + 3] & 0x0f),
                (byte) ((encodedData[index + 4] >> 4) & 0x0f),
                (byte) (encodedData[index + 4] & 0x0f)
            );
        }

        /// <summary>
        /// Encodes <see cref="Register.ProcessorResetEvent" /> to given buffer.
        /// </summary>
        /// <param name="destination">Destination buffer where this key encoded data will be stored.</param>
        /// <param name="index">Encoding offset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="destination" /> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="index" /> is out of range, or buffer is too small.</exception>
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 5)
                throw new ArgumentException(nameof(index));

            destination[index] = AllResets;
            // Only the low four bits of each counter survive: the right operand is masked, and the
            // byte cast drops whatever the shift pushes past bit 7. A count of 17 is written as 1,
            // so values above 15 do not round-trip.
            destination[index + 1] = (byte) ((BorResets << 4) | WdgResets & 0x0f);
            destination[index + 2] = (byte) ((IwdgResets << 4) | IllpwrResets & 0x0f);
            destination[index + 3] = (byte) ((SoftResets << 4) | PinResets & 0x0f);
            destination[index + 4] = (byte) ((ObResets << 4) | RadioResets & 0x0f);
        }
    }
}
