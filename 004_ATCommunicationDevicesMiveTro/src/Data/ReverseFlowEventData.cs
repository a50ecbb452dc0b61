using System;

using Apt.Utils.Conversion;

using AT.Communication.Devices.MiveTro.Registers;
using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data {
    /// <summary>
    /// ReverseFlowEventData - counts the number of backwards flow occurrences and displays Time
    /// stamps of the first and the last occurrence as well as the amount of liquid been drunk.
    /// Battery always keeps record of backwards flow even if the equipment is switched off at the moment.
    /// Backwards flow start and end is established according to ReverseFlowThreshold register setting.
    /// Backwards flow counter can be sent to address 9 DIFE. The register is read-only at all times.
    /// </summary>
    public class ReverseFlowEventData : IRegister {
        /// <inheritdoc />
        int IRegister.DataLength
        {
            // Ten bytes: 0 to 2 first stamp, 3 to 5 last stamp, 6 count, 7 to 9 volume. The
            // offsets below depend on each RtcClock3B being exactly three bytes.
            get { return 10; }
        }
        /// <inheritdoc />
        Register IRegister.Register
        {
            get { return Register.ReverseFlowEvent; }
        }
        /// <summary>
        /// Count of occurrences of reverse flow
        /// </summary>
        public byte Count { get; }
        /// <summary>
        /// Total volume of water from last stop to last start
        /// </summary>
        public uint Volume { get; }
        /// <summary>
        /// First occurrence of reverse flow
        /// </summary>
        public RtcClock3B FirstOccurrence { get; }
        /// <summary>
        /// Last occurrence of reverse flow
        /// </summary>
        public RtcClock3B LastOccurrence { get; }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="firstOccurrence">First occurrence of reverse flow</param>
        /// <param name="lastOccurrence">Last occurrence of reverse flow</param>
        /// <param name="count">Count of occurrences of reverse flow</param>
        /// <param name="volume">Total volume of water from last stop to last start</param>
        public ReverseFlowEventData(RtcClock3B firstOccurrence, RtcClock3B lastOccurrence, byte count, uint volume)
        {
            // Both stamps are required. A stamp without a valid date is an RtcClock3B whose Date
            // is null, never a null reference.
            if (firstOccurrence == null)
                throw new ArgumentNullException(nameof(firstOccurrence));
            if (lastOccurrence == null)
                throw new ArgumentNullException(nameof(lastOccurrence));
            this.FirstOccurrence = firstOccurrence;
            this.LastOccurrence = lastOccurrence;
            this.Count = count;
            this.Volume = volume;
        }

        /// <summary>
        /// Decode register from bytes
        /// </summary>
        /// <param name="encodedData">source of data</param>
        /// <param name="index">starting index</param>
        /// <returns>created register</returns>
        public static ReverseFlowEventData Decode(byte[] encodedData, int index)
        {
            if (encodedData == null)
                throw new ArgumentNullException(nameof(encodedData));
            // The constructor rejects null stamps, so two stamps are decoded from zero-filled
            // arrays just to build an instance whose DataLength (10) is read.
            if (index < 0 || encodedData.Length < index + ((IRegister)(new ReverseFlowEventData(RtcClock3B.Decode(new byte[6], 0),RtcClock3B.Decode(new byte[6], 0),0,0))).DataLength)
                throw new ArgumentException(nameof(index));

            var firstOccurrence = RtcClock3B.Decode(encodedData, index);
            var lastOccurrence = RtcClock3B.Decode(encodedData, index + 3);
            // The count is a single byte, so it ranges 0 to 255.
            var count = encodedData[index + 6];
            // Volume occupies only three bytes, so the decoded range is 0 to 16,777,215
            // (0xFFFFFF).
            var volume = encodedData.ToUInt32(index + 7, 3, true);
            return new ReverseFlowEventData(firstOccurrence, lastOccurrence, count, volume);
        }

        /// <inheritdoc />
        public void Encode(byte[] destination, int index)
        {
            if (destination == null)
                throw new ArgumentNullException(nameof(destination));
            if (index < 0 || destination.Length < index + ((IRegister)this).DataLength)
                throw new ArgumentException(nameof(index));
            this.FirstOccurrence.Encode(destination, index);
            this.LastOccurrence.Encode(destination, index + 3);
            destination[index + 6] = this.Count;
            // Only three bytes are written, so a Volume above 0xFFFFFF cannot be carried in this
            // register.
            this.Volume.GetBytes(3, true, destination, index + 7);
        }
    }
}
