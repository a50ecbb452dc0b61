using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Registers
{
	/// <summary>
	/// Implements register which is able to encode and decode value of type UInt16.
	/// </summary>
    public abstract class RegisterUInt16 : RegisterBuildInType<UInt16>
    {
		/// <summary>
		/// Determines little endian direction for bytes of data.
		/// </summary>
	    public abstract bool IsLittleEndian
	    {
		    get;
	    }

	    /// <summary>
	    /// Always 2 bytes; the setter discards assigned values, so the encoded size cannot change.
	    /// </summary>
	    public override byte Length 
	    {
		    get 
		    {
			    return 2;
		    }

		    set
		    {
				// no functionality
		    }
	    }

        public override UInt16 MinValue
        {
            get 
            { 
                return 0;
            }
        }

        public override UInt16 MaxValue
        {
            get 
            { 
                return UInt16.MaxValue;
            }
        }

	    protected override UInt16 OnDecode(byte[] data)
	    {
		    // Reads the first two bytes of data, starting at index 0.
		    return BitConverterExtension.ToUInt16(data, 0, IsLittleEndian);
	    }

	    protected override byte[] OnEncode(UInt16 value)
	    {
		    // The limits are virtual, so a subclass that narrows MinValue or MaxValue but keeps
		    // this OnEncode still gets the range check.
		    if (value < MinValue || value > MaxValue)
		    {
			    throw new ArgumentException(string.Format("value is out of range <{0}, {1}>",MinValue, MaxValue));
		    }
			
		    return BitConverterExtension.GetBytes(value, IsLittleEndian);
	    }
    }

	/// <summary>
	/// Implements register which is able to encode and decode value of
	/// type UInt16 Binary Coded Decimal.
	/// </summary>
    public abstract class RegisterUInt16Bcd : RegisterUInt16
    {
        public override UInt16 MinValue
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Two BCD bytes hold four decimal digits, so 9999 is the largest value; for example, 1234
        /// packs as the digit pairs 12 and 34, one byte each.
        /// </summary>
        public override UInt16 MaxValue
        {
            get
            {
                return 9999;
            }
        }

        protected override UInt16 OnDecode(byte[] data)
        {
            return Bcd.ToUInt16(data,  0, 2, IsLittleEndian);
        }

        protected override byte[] OnEncode(UInt16 value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));
            }

            // Always produces exactly 2 bytes, which matches Length.
            return Bcd.GetBytes(value, IsLittleEndian, 2);
        }
    }

	/// <summary>
	/// Implements register which is able to encode and decode value of type UInt32.
	/// </summary>
    public abstract class RegisterUInt32 : RegisterBuildInType<UInt32>
    {
		/// <summary>
		/// Determines little endian direction for bytes of data.
		/// </summary>
	    public abstract bool IsLittleEndian
	    {
		    get;
	    }

	    public override byte Length 
	    {
		    get 
		    {
			    // Always 4 bytes; assigned values are discarded.
			    return 4;
		    }

		    set
		    {
				// no functionality
		    }
	    }

        public override UInt32 MinValue
        {
            get
            {
                return 0;
            }
        }

        public override UInt32 MaxValue
        {
            get
            {
                return UInt32.MaxValue;
            }
        }

	    protected override UInt32 OnDecode(byte[] data)
	    {
		    // Reads the first four bytes of data, starting at index 0.
		    return BitConverterExtension.ToUInt32(data, 0, IsLittleEndian);
	    }

	    protected override byte[] OnEncode(UInt32 value)
	    {
		    if (value < MinValue || value > MaxValue)
		    {
			    throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));
		    }
			
		    return BitConverterExtension.GetBytes(value, IsLittleEndian);
	    }
    }

    /// <summary>
    /// Implements register which is able to encode and decode value of type UInt64.
    /// </summary>
    public abstract class RegisterUInt64 : RegisterBuildInType<UInt64>
    {
        /// <summary>
        /// Determines little endian direction for bytes of data.
        /// </summary>
        public abstract bool IsLittleEndian
        {
            get;
        }

        public override byte Length
        {
            get
            {
                // Always 8 bytes; assigned values are discarded.
                return 8;
            }

            set
            {
                // no functionality
            }
        }

        public override UInt64 MinValue
        {
            get
            {
                return 0;
            }
        }

        public override UInt64 MaxValue
        {
            get
            {
                return UInt64.MaxValue;
            }
        }

        protected override UInt64 OnDecode(byte[] data)
        {
            // Reads the first eight bytes of data, starting at index 0.
            return BitConverterExtension.ToUInt64(data, 0, IsLittleEndian);
        }

        protected override byte[] OnEncode(UInt64 value)
        {
            if (value < MinValue || value > MaxValue)
            {
                throw new ArgumentException(string.Format("value is out of range <{0}, {1}>", MinValue, MaxValue));
            }

            return BitConverterExtension.GetBytes(value, IsLittleEndian);
        }
    }
}
