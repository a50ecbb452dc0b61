/*
 * Typed layer over RegisterBase: Decode turns raw bytes into Value through OnDecode, and Encode
 * turns Value into bytes through OnEncode. Both catch every exception, store it in Error and
 * return false. On success they clear Error, so callers check the return value or HasError instead
 * of catching.
 */
using System;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Registers
{
    public abstract class Register<T> : RegisterBase
    {
        public virtual T Value { get; protected set; }

        public override object ValueObject
        {
            get { return Value; }
        }

        public override bool Decode(byte[] data, bool isRead)
        {
	        try
	        {
		        IsRead = isRead;
		        if (data == null)
			        throw new ArgumentNullException("data");

		        Data = data;
		        Value = OnDecode(data);

		        // The decoded value goes through the same ValidateOnEncode that Encode uses, so a
		        // device value outside the range makes Decode return false.
		        if (IsValidationTurnedOn)
		        {
			        ValidateOnEncode(Value);
		        }

                // This check runs after decoding and validation, so when it fails, Data and Value
                // already hold the short input.
                if (data.Length < Length)
                    throw new Exception("Invalid bytes array length");
			
		        Error = null;

		        return true;
	        }
	        catch (Exception e)
	        {
		        Error = e;
		        return false;
	        }
        }

        internal override bool InternalEncode(object value)
        {
            // The cast sits outside Encode's try block, so a value of the wrong type throws
            // InvalidCastException instead of setting Error.
            return Encode((T)value);
        }

        public virtual bool Encode(T value)
        {
	        try
	        {
                // Value is assigned before validation, so a rejected value stays in Value while
                // Data keeps the previous bytes.
                Value = value;
                if (IsValidationTurnedOn)
                {
                    ValidateOnEncode(value);
                }
                Data = OnEncode(value);
		        IsRead = false;

		        Error = null;
            return true;
	        }
	        catch (Exception e)
	        {
		        Error = e;
		        return false;
            }
        }

        protected abstract T OnDecode(byte[] data);
        protected abstract byte[] OnEncode(T value);

        protected virtual void ValidateOnEncode(T value)
        {
        }

        protected override void OnDisposing()
        {
            if (Value is IDisposable)
            {
                ((Value as IDisposable)).Dispose();
                Value = default(T);
            }
        }

        internal override void Clear()
        {
            IsRead = false;
            Value = default(T);
            Data = null;
        }
    }
}
