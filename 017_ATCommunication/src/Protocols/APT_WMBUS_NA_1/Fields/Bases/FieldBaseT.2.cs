/*
 * Adds a typed Value to FieldBase and fixes the order of decoding and encoding. Subclasses provide
 * only OnDecode, OnEncode and an optional validation hook. Decode and Encode catch every exception
 * and record it in Error, returning false, so callers check the returned bool or HasError rather
 * than catching.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    public abstract class FieldBaseT<T> : FieldBase
    {
        protected FieldBaseT()
        {
        }


        public T Value { get; protected set; }

        public override object ValueObject { get { return Value; } }

        #region Public methods

        public sealed override bool Decode(byte[] data, bool isRead)
        {
            try
            {
                IsRead = isRead;

                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                // ApplyMask changes the passed array in place, and that same array is kept as
                // Data.
                ApplyMask(data);

                Data = data;

                Value = OnDecode(data);

                if (IsValidationTurnedOn) 
                {
                    // The same validation hook runs on decode as on encode, so a decoded value out
                    // of range also fails and sets Error.
                    ValidateOnEncode(Value);
                }

                Error = null;

                return true;

            }
            catch (Exception e)
            {
                // Anything set before the failure stays set. If OnDecode throws, Data already
                // holds the new bytes while Value keeps its old value.
                Error = e;

                return false;
            }
        }


        public bool Encode()
        {
            return Encode(Value);
        }


        public bool Encode(T value)
        {

            try
            {
                // Value is assigned before validation. A rejected value therefore stays in Value
                // while Data keeps the bytes of the last successful encode.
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

        #endregion

        #region Private methods

        protected abstract T OnDecode(byte[] data);

        protected abstract byte[] OnEncode(T value);

        protected virtual void ValidateOnEncode(T value) 
        {

        }

        #region Overrides

        protected override void OnDisposing()
        {
            // A disposable Value is disposed together with the field and then reset to default.
            if (Value is IDisposable)
            {
                (Value as IDisposable).Dispose();

                Value = default(T);
            }

        }

        internal override void Clear()
        {
            IsRead = false;

            Value = default(T);

            Data = null;
        }

        #endregion
        #endregion
    }
}
