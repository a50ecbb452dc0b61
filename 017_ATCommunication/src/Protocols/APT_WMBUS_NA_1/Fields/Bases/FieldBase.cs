using System;
using AT.Communication.Registers;
using AT.Models.Parameters;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// A base class for all fields.
    /// </summary>
    public abstract class FieldBase : Apt.Utils.DisposableBase, IRegister
    {
        /// <summary>
        /// A filed length in bits.
        /// </summary>
        public abstract byte Length { get; }

        /// <summary>
        /// A field number.
        /// </summary>
        public abstract byte Number { get; }

        /// <summary>
        /// A permissions of the field.
        /// </summary>
        public abstract PermissionTypes Permissions { get; }

        /// <summary>
        /// A default constructor.
        /// </summary>
        protected FieldBase()
        {
            // Validation is on by default. Both Decode and Encode run ValidateOnEncode unless a
            // caller switches it off.
            this.IsValidationTurnedOn = true;
        }

        /// <summary>
        /// A bit offset value.
        /// </summary>
        public virtual byte BitOffset
        {
            get { return 0; }
        }

        /// <summary>
        /// A flag that indicates whether the field value were read or should be written.
        /// </summary>
        public virtual bool IsRead { get; protected set; }

        /// <summary>
        /// A decode method that decodes value from given byte data array using default offset (0).
        /// Use this method instead of Decode(byte[] data, int index) where it is possible.
        /// Default is always read.
        /// </summary>
        /// <param name="data">
        /// An array of bytes that contains value. Must be at least sufficient size.
        /// </param>
        public virtual bool Decode(byte[] data)
        {
            return Decode(data, true);
        }

        /// <summary>
        /// A decode method that decodes value from given byte data array.
        /// Method uses field Length and specified offset value to determine how many bytes of data required
        /// to decode a value using Length value.
        /// Throws an ArgumentOutOfRange exception in case of error which can be accessed via the Error property.
        /// </summary>
        /// <param name="data">
        /// An array of bytes that contains value. Must be at least sufficient size.
        /// Field offset property can be used to adjust decoding beginning.
        /// </param>
        /// <param name="index">
        /// An offset to adjust array accRessing in case of lack of free space in the array.
        /// </param>
        public bool Decode(byte[] data, int index)
        {
            // This counts the bytes that cover the offset plus the field bits, rounded up. A
            // 10-bit field at offset 3 needs ceil(13/8) = 2 bytes.
            var requiredByteDataLength = (int)Math.Ceiling((decimal)(this.Length + this.BitOffset)/8);
            // Unlike the other Decode overloads, this one records a short buffer in Error and also
            // throws it. Here index is a byte index into data.
            if (requiredByteDataLength + index> data.Length)
            {
                this.IsRead = true;
                this.Error = new ArgumentOutOfRangeException("index", "Invalid data size");
                throw this.Error;
            }
            // Only the field's own bytes are copied, so the in-place masking done during decoding
            // changes the copy and leaves the caller's array as it was.
            var subData = new byte[requiredByteDataLength];
            Array.Copy(data, index, subData, 0, subData.Length);
            return Decode(subData);
        }

        public abstract bool Decode(byte[] data, bool isRead);

        /// <summary>
        /// A method to clear the field.
        /// </summary>
        internal abstract void Clear();

        /// <summary>
        /// An error caught during decoding or encoding operation.
        /// </summary>
        public Exception Error { get; protected set; }

        /// <summary>
        /// A flag that indicates whether an error occurs during decoding or encoding operation.
        /// </summary>
        public bool HasError
        {
            get { return this.Error != null; }
        }

        /// <summary>
        /// A raw field data.
        /// </summary>
        public virtual byte[] Data { get; protected set; }

        /// <summary>
        /// A value object of the field.
        /// </summary>
        public virtual object ValueObject
        {
            get { return null; }
        }

        /// <summary>
        /// A dependent fields.
        /// </summary>
        public IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[0];
            }
        }

        /// <summary>
        /// A flag that indicates whether the field data and values should be validated while decoding and encoding.
        /// </summary>
        public bool IsValidationTurnedOn { get; set; }

        /// <summary>
        /// Permission values 0 to 2 count as read-only, so this depends on the numeric values of
        /// PermissionTypes.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (byte)this.Permissions <= 2; }
        }

        /// <summary>
        /// This works in place. The field's lowest bit sits BitOffset bits up from the bottom of
        /// the last byte. The bits below it are cleared, and the first byte keeps only its low
        /// (BitOffset + Length) % 8 bits when the array holds more bits than that sum. For example,
        /// Length 10 and offset 3 over 2 bytes give last &amp;= 0xF8 and first &amp;= 0x1F.
        /// </summary>
        protected void ApplyMask(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return;
            }

            if (this.BitOffset > 0 && this.BitOffset < 8)
            {
                data[data.Length - 1] &= (byte)~((1 << this.BitOffset) - 1);
            }

            var totalBitSize = this.BitOffset + this.Length;
            var sizeReminder = totalBitSize % 8;
            if (totalBitSize < data.Length * 8)
            {
                data[0] &= (byte)((1 << sizeReminder) - 1);
            }
        }

        /// <summary>
        /// A null Data gives an empty array. Bits are read from the last byte upwards, skipping
        /// BitOffset, and written from the end of the result, so index 0 holds the field's highest
        /// bit.
        /// </summary>
        public System.Collections.BitArray ToBitArray()
        {
            if (this.Data == null)
            {
                return new System.Collections.BitArray(0);
            }

            // When Data holds fewer bits than offset plus Length, only the bits actually present
            // after the offset are returned.
            var position = this.BitOffset + this.Length <= this.Data.Length * 8
                ? this.Length
                : this.Data.Length * 8 - this.BitOffset;
            var result = new System.Collections.BitArray(position);
            byte offset = this.BitOffset;
            for (int index = this.Data.Length - 1; index >= 0; index--)
            {
                int unconsumedBitsCount = offset % 9;
                offset -= (byte)unconsumedBitsCount;
                for (; unconsumedBitsCount < 8; unconsumedBitsCount++)
                {
                    if (position == 0)
                    {
                        return result;
                    }

                    if (((this.Data[index] >> unconsumedBitsCount) & 1) != 0)
                    {
                        result[--position] = true;
                    }
                    else
                    {
                        position--;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A flag that indicates whether the field is event than regular data field.
        /// </summary>
        public virtual bool IsEvent
        {
            get { return false; }
        }

        public ParameterBase[] GetParameters()
        {
            return new ParameterBase[0];
        }
    }
}
