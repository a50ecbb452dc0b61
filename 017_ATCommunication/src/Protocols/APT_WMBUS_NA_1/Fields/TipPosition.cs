using System;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields
{
    /// <summary>
    /// Class of TIP_POSITION register from APT-WMbus-NA_1 protocol
    /// </summary>
    public class TipPosition : FieldBaseT<byte>
    {
        /// <summary>
        /// Size in bytes of register
        /// </summary>
        public override byte Length => 1*8;

        /// <summary>
        /// Number of register
        /// </summary>
        public override byte Number => (byte)FieldsNumbers.CurrentTipPosition;

        /// <summary>
        /// Permissions of register
        /// </summary>
        public override PermissionTypes Permissions => PermissionTypes.Read;

        /// <summary>
        /// Decodes the TIP_POSITION value from received data
        /// </summary>
        /// <returns>The first byte of the data.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when data is empty.</exception>
        protected override byte OnDecode(byte[] data)
        {
            // Empty input is rejected instead of letting indexing fail.
            if (data.Length == 0)
                throw new ArgumentOutOfRangeException(nameof(data));
            // The low nibble holds the current position and the high nibble the previous one.
            return data[0];
        }

        /// <summary>
        /// Gets current TIP_POSITION value
        /// </summary>
        public byte CurrentTipPosition => (byte) (Value & 0x0F);

        /// <summary>
        /// Gets previous TIP_POSITION value
        /// </summary>
        public byte PreviousTipPosition => (byte) (Value >> 4);

        /// <summary>
        /// Encodes TIP_POSITION field from object to byte data to send.
        /// </summary>
        /// <param name="value">The value next field.</param>
        /// <returns>Encoded data in bytes</returns>
        protected override byte[] OnEncode(byte value)
        {
            return new[] {value};
        }
    }
}
