namespace CALRIVAN.Communication.Protocols.EncodedData
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Base class to work with encoded data.
    /// </summary>
    public abstract class EncodedDataBase : IDisposable
    {
        #region ..  Fields  ..

        private Exception exception;

        #endregion

        #region ..  Properties  ..

        /// <summary>
        /// Get the encoded data.
        /// </summary>
        public byte[] EncodedData { get; protected set; }

        /// <summary>
        /// Gets the error exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception
        {
            get
            {
                return this.exception;
            }

            protected set
            {
                this.exception = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the processmessage has an error.
        /// </summary>
        /// <value><c>true</c> if this instance has error; otherwise, <c>false</c>.</value>
        public bool HasError
        {
            get
            {
                return this.Exception != null;
            }
        }

        #endregion

        #region ..  Methods  ..

        /// <summary>
        /// Decode the specified encoded data.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        [DebuggerStepThrough]
        public void Decode(byte[] encodedData)
        {
            try
            {
                // Cleared first so a successful call after a failed one leaves HasError false.
                this.Exception = null;
                // Stored before OnDecode runs, so the raw bytes stay available next to the error
                // when decoding fails.
                this.EncodedData = encodedData;
                OnDecode(encodedData);
            }
            catch (Exception e)
            {
                // Errors are kept on the instance, not rethrown; callers check HasError.
                OnExeceptionChanging(e);
            }
        }

        /// <summary>
        /// Dispose the specified disposing.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        public virtual void Dispose(bool disposing)
        {
            // Both disposing paths only drop the references; the flag changes nothing here.
            EncodedData = null;
            this.Exception = null;
        }

        /// <summary>
        /// Encode this instance.
        /// </summary>
        [DebuggerStepThrough]
        public void Encode()
        {
            try
            {
                this.Exception = null;
                // Assigned only after OnEncode returns; if it throws, the previous bytes are kept.
                this.EncodedData = OnEncode();
            }
            catch (Exception e)
            {
                OnExeceptionChanging(e);
            }
        }

        /// <summary>
        /// Called when a Exception is changing.
        /// </summary>
        /// <param name="exception">exception.</param>
        protected virtual void OnExeceptionChanging(Exception exception)
        {
            // Overrides that skip this base call leave Exception unset, so HasError stays false.
            this.Exception = exception;
        }

        ~EncodedDataBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Called when the data is be decoded.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        protected abstract void OnDecode(byte[] encodedData);

        /// <summary>
        /// Called when the data is to be encoded.
        /// </summary>
        protected abstract byte[] OnEncode();

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        protected EncodedDataBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        protected EncodedDataBase(byte[] encodedData)
        {
            // Runs the derived OnDecode before the derived constructor body, so an override can
            // rely only on its field initializers; a failure is stored, never thrown from here.
            Decode(encodedData);
        }

        #endregion
    }
}
