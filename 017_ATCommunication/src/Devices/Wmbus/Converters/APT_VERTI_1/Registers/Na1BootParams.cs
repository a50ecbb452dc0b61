/*
 * Maps the writable 4-byte register number 64 to a BootParams holding one 32-bit start address.
 * The address is decoded and encoded with the same byte-order flag, so it round-trips.
 */
using AT.Communication.Registers;

using Strs = AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Structs;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1.Registers
{
    /// <summary>
    /// Represents na1 boot params register (RW 64 4).
    /// </summary>
    public class Na1BootParams : Register<Strs.BootParams>
    {
        /// <summary>
        /// <see cref="IRegister.Number"/>.
        /// </summary>
        public override byte Number
        {
            get { return 64; }
        }

        /// <summary>
        /// <see cref="IRegister.IsReadOnly"/>.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// <see cref="IRegister.Length"/>.
        /// </summary>
        public override byte Length
        {
            get { return 4; }
            set {}
        }

        /// <summary>
        /// <see cref="Register{T}.OnDecode(byte[])"/>.
        /// </summary>
        protected override Strs.BootParams OnDecode(byte[] data)
        {
            // Unlike the other registers here, the length must be exactly 4. Null throws
            // ArgumentNullException, and any other size throws ArgumentException.
            if (data == null)
                throw new ArgumentNullException(nameof(data));
            if (data.Length != 4)
                throw new ArgumentException("Wrong data length. Should be 4.", nameof(data));

            return new Strs.BootParams(
                BitConverterExtension.ToUInt32(data, 0, true));
        }

        /// <summary>
        /// <see cref="Register{T}.OnEncode(T)"/>.
        /// </summary>
        protected override byte[] OnEncode(Strs.BootParams value)
        {
            // BootParams is a class, so a null value is possible, and it is rejected before
            // anything is written.
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            // The four bytes hold only the start address.
            var bytes = new byte[4];
            BitConverterExtension.GetBytes(value.StartAddress, true, bytes, 0);
            return bytes;
        }
    }
}
