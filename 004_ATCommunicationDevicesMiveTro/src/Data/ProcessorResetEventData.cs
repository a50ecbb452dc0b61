/*
 * Holds a processor-reset event record in 11 bytes: the first and last occurrence clocks in bytes
 * 0-5, then an EeReset block from byte 6 through byte 10. Decode and Encode hand the block at
 * offset 6 to the Decode and Encode of EeReset. This class therefore fixes only where each part
 * starts and how long the whole record is.
 */
using System;
using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data
{
    public class ProcessorResetEventData : IRegister
    {
        int IRegister.DataLength => 11;

        Register IRegister.Register => Register.ProcessorResetEvent;

        public RtcClock3B FirstOccurrence { get; }

        public RtcClock3B LastOccurrence { get; }

        public EeReset EeReset { get; }

        public ProcessorResetEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, EeReset eeReset)
        {
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));
            // EeReset is checked for null here, and Encode calls into it, so all three parts must
            // be present.
            if (eeReset == null)
                throw new ArgumentNullException(nameof(eeReset));

            FirstOccurrence = firstOccurrence;
            LastOccurrence = lastOccurrence;
            EeReset = eeReset;
        }

        public static ProcessorResetEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            if (index < 0 || encodedData.Length < index + 11)
                throw new ArgumentException(nameof(index));

            // The bounds check covers all 11 bytes up front, which leaves the five bytes from
            // index + 6 for EeReset.Decode.
            return new ProcessorResetEventData(RtcClock3B.Decode(encodedData, index), RtcClock3B.Decode(encodedData, index + 3),
                EeReset.Decode(encodedData, index + 6));
        }

        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + 11)
                throw new ArgumentException(nameof(index));

            FirstOccurrence.Encode(destination, index);
            LastOccurrence.Encode(destination, index + 3);
            EeReset.Encode(destination, index + 6);
        }
    }
}
