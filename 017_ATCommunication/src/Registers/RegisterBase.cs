/*
 * Non-generic base for registers: it holds the raw bytes in Data, whether they came from a read in
 * IsRead, and the last failure in Error. Subclasses supply Length, Number and the decode and
 * encode logic. The overloads here lead to the abstract Decode(byte[], bool), and the one-argument
 * form treats the data as read.
 */
using System;
using AT.Events;
using AT.Models.Parameters;
using Apt.Utils;

namespace AT.Communication.Registers
{
    public abstract class RegisterBase : DisposableBase, IRegister
    {
        public abstract byte Length { get; set; }
        public abstract byte Number { get; }
        public abstract bool IsReadOnly { get; }
        public abstract bool Decode(byte[] data, bool isRead);
        internal abstract bool InternalEncode(object value);
        internal abstract void Clear();
        public bool IsValidationTurnedOn { get; set; }

        public virtual bool IsEvent { get { return false; } }

        protected RegisterBase()
        {
            // Validation is on by default, so the range checks in ValidateOnEncode run on both
            // Decode and Encode unless switched off.
            IsValidationTurnedOn = true;
        }

        internal virtual bool IsVirtualRegister
        {
	        get { return false; }
        }
        
        internal virtual bool HasAlarmDetails
        {
            get { return false; }
        }

        /// <summary>
        /// Paired with HasAlarmDetails returning false, so a subclass that overrides one must
        /// override the other.
        /// </summary>
        internal virtual void SetAlarmDetails(EventsCollection collection)
        {
            throw new NotSupportedException();
        }

        internal virtual bool HasInstantReadParameters
        {
            get { return false; }
        }

        public virtual ParameterBase[] GetParameters()
        {
	        return new ParameterBase[0];
        }

        public virtual IRegister[] IsDependentOn
        {
            get { return null; }
        }

        public virtual bool IsRead { get; protected set; }

        public virtual bool Decode(byte[] data)
        {
            return Decode(data, true);
        }

        public Exception Error { get; protected set; }
        public bool HasError { get { return !ReferenceEquals(Error, null); } }

        public virtual byte[] Data { get; protected set; }

        public virtual object ValueObject { get { return null; } }

        /// <summary>
        /// Unlike the other overloads, this one throws. If Length bytes starting at index run past
        /// the array, it sets IsRead and Error and throws, e.g. Length 2, index 5 and data.Length 6
        /// give 7 &gt; 6. Otherwise it copies that slice and decodes it as read.
        /// </summary>
        public bool Decode(byte[] data, int index)
        {
            if (Length + index > data.Length)
            {
                IsRead = true;
                Error = new Exception("Invalid data size");
                throw Error;
            }

            var temp = new byte[Length];
            Array.Copy(data, index, temp, 0, temp.Length);

            return Decode(temp);
        }
    }
}
