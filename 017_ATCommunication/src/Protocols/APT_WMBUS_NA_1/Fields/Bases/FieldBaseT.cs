using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Fields.Bases
{
    /// <summary>
    /// A typed base class for all fields.
    /// </summary>
    /// <typeparam name="T">
    /// A type of the field value.
    /// </typeparam>
    public abstract class FieldBaseT<T> : FieldBase
    {
        /// <summary>
        /// A 'on decode' event that actually decodes field to value.
        /// </summary>
        /// <param name="data">
        /// An array of data with length which corresponding to field length
        /// and offset points to start of field value.
        /// </param>
        protected abstract T OnDecode(byte[] data);

        /// <summary>
        /// An 'on encode' event that actually encodes field to array of bytes.
        /// </summary>
        /// <param name="value">
        /// A value to encode from.
        /// </param>
        protected abstract byte[] OnEncode(T value);

        /// <summary>
        /// A decoded value.
        /// </summary>
        public T Value { get; protected set; }

        /// <summary>
        /// A decoded value as object.
        /// </summary>
        public override object ValueObject
        {
            get { return this.Value; }
        }

        /// <summary>
        /// This never throws. Any failure, including null data, goes into Error and returns false.
        /// IsRead is set even on failure. The array is masked in place and kept as Data without
        /// copying.
        /// </summary>
        public sealed override bool Decode(byte[] data, bool isRead)
        {
            try
            {
                this.IsRead = isRead;
                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }
                ApplyMask(data);
                Data = data;
                this.Value = this.OnDecode(data);
                // Decoded values go through the same ValidateOnEncode check as values being
                // encoded.
                if (this.IsValidationTurnedOn)
                {
                    this.ValidateOnEncode(this.Value);
                }
                this.Error = null;
                return true;
            }
            catch (Exception error)
            {
                this.Error = error;
                return false;
            }
        }

        /// <summary>
        /// An encode method that encodes current field value into the array of bytes.
        /// </summary>
        public bool Encode()
        {
            return Encode(this.Value);
        }

        /// <summary>
        /// An encode method that encodes given field value into the array of bytes.
        /// </summary>
        /// <param name="value">
        /// Value to encode.
        /// </param>
        public bool Encode(T value)
        {
            try
            {
                // Value is assigned before validation. After a rejected value it holds the new
                // value, while Data still holds the previous bytes.
                this.Value = value;
                if (this.IsValidationTurnedOn)
                {
                    this.ValidateOnEncode(value);
                }
                Data = this.OnEncode(value);
                this.IsRead = false;
                this.Error = null;
                return true;
            }
            catch (Exception error)
            {
                this.Error = error;
                return false;
            }
        }

        protected virtual void ValidateOnEncode(T value)
        {
        }

        protected override void OnDisposing()
        {
            // Only a disposable Value is released and reset to default.
            if (this.Value is IDisposable)
            {
                (this.Value as IDisposable).Dispose();
                this.Value = default(T);
            }
        }

        /// <summary>
        /// Error is left as it is, so HasError survives a Clear.
        /// </summary>
        internal override void Clear()
        {
            this.IsRead = false;
            this.Value = default(T);
            this.Data = null;
        }
    }
}
