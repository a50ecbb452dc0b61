/*
 * Exception that carries an AtErrorCodes value, takes its message text from
 * AtExceptionMessages.GetMessage, and keeps its own key/value store in place of Exception.Data.
 * Add and GetEnumerator both work on that store. Because the class implements IEnumerable and has
 * a public Add, callers can fill the store with collection-initializer syntax.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace AT.Communication.Exceptions
{
    public class AtException : Exception, IEnumerable
    {
        private readonly AtErrorCodes _errorCode;
        private IDictionary _data = new Dictionary<object, object>();

        public AtException(AtErrorCodes errorCode)
            : base(AtExceptionMessages.GetMessage(errorCode))
        {
            _errorCode = errorCode;
        }

        public AtException(AtErrorCodes errorCode, Exception inner)
            : base(AtExceptionMessages.GetMessage(errorCode), inner)
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Formats the looked-up message with args. The texts returned by AtExceptionMessages
        /// contain no placeholders, so args leave the message unchanged.
        /// </summary>
        protected AtException(AtErrorCodes errorCode, params object[] args)
            : base(string.Format(AtExceptionMessages.GetMessage(errorCode), args))
        {
            _errorCode = errorCode;
        }

        /// <summary>
        /// Hides Exception.Data with new, so code that holds the object as Exception reads the base
        /// dictionary, not this one.
        /// </summary>
        public new IDictionary Data
        {
            get { return _data; }
        }

        public AtErrorCodes ErrorCode
        {
            get { return _errorCode; }
        }

        /// <summary>
        /// Rejects null keys and null values. A duplicate key makes the underlying Dictionary throw
        /// ArgumentException.
        /// </summary>
        public void Add(object key, object value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            if (value == null)
                throw new ArgumentNullException("value");

            Data.Add(key, value);
        }

        #region IEnumerable Members
        public IEnumerator GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        #endregion
    }
}
