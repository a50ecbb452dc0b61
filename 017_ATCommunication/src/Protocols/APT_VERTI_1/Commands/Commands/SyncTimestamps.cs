using AT.Communication.Protocols.APT_VERTI_1.Enums;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Timestamp synchronization command
    /// </summary>
    public class SyncTimestamps : CommandBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        public SyncTimestamps() { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public SyncTimestamps(byte[] encodedData) : base(encodedData) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="mode">If mode != 0 device will respond SyncTimestamp message from other device</param>
        /// <param name="partyAddress">If mode == 0 device will broadcast SyncTimestamp message</param>
        public SyncTimestamps(byte mode, uint partyAddress)
        {
            // Both fields are set before Encode, which writes them into the 5-byte payload.
            Mode = mode;
            PartyAddress = partyAddress;

            Encode();
        }

        /// <summary>
        /// timestamps sync operation mode
        /// </summary>
        public byte Mode { get; private set; }

        /// <summary>
        /// party address
        /// </summary>
        public uint PartyAddress { get; private set; }

        public override CommandCodes Code => CommandCodes.SyncTimestamps;

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null) throw new ArgumentNullException(nameof(encodedData));
            // The payload is one mode byte followed by a four-byte party address. Extra bytes are
            // ignored.
            if (encodedData.Length < 5) throw new ArgumentOutOfRangeException(nameof(encodedData));

            Mode = encodedData[0];
            // The party address is read big-endian from bytes 1 to 4.
            PartyAddress = encodedData.ToUInt32(1, true);
        }

        protected override byte[] OnEncode()
        {
            // The address bytes start as zero and are overwritten by the big-endian address.
            byte[] payload = new byte[5] { Mode, 0x00, 0x00, 0x00, 0x00 };

            PartyAddress.GetBytes(true, payload, 1);

            return payload;
        }
    }
}
