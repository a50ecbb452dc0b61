/*
 * Abstract base for retransmitter headers that decodes raw bytes into a list of retransmitter data
 * and encodes back, leaving the byte format to subclasses through OnDecode and OnEncode. Decode
 * and Encode catch every exception and store it in Exception, read through HasError, instead of
 * throwing. Disposing only clears EncodedData and Exception.
 */
using System;
using AT.Communication.Protocols.Wmbus.Data;
using System.Collections.Generic;

namespace AT.Communication.Devices.Wmbus.Retransmitters.Data.Header
{
    public abstract class RetransmitterHeaderBase : IDisposable
    {
        //===================================================================================================
        public abstract CiFieldTypes CiField { get; }
        public abstract byte RdLength { get; set; }
        public byte[] EncodedData { get; set; }
        //===================================================================================================
        /// <summary>
        /// Get Last Exception
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Exist Exception
        /// </summary>
        public bool HasError
        {
            get
            {
                return (this.Exception != null);
            }
        }

        ~RetransmitterHeaderBase()
        {
            this.Dispose(false);
        }
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// The disposing flag is not used here; both paths just release the two references.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            this.EncodedData = null;
            this.Exception = null;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public List<IRetransmitterData> Decode(byte[] encodedData)
        {
            try
            {
                // Cleared first so HasError reports only this call.
                this.Exception = null;
                // Stored before OnDecode runs, so it still holds the input when decoding fails.
                this.EncodedData = encodedData;
                return this.OnDecode(encodedData);
            }
            catch (Exception exc)
            {
                this.OnExeceptionChanging(exc);
                // On failure the caller gets null and must check HasError.
                return null;
            }
        }
        /// <summary>
        /// Overrides may react to a caught exception; the base only records it.
        /// </summary>
        protected virtual void OnExeceptionChanging(Exception exception)
        {
            this.Exception = exception;
        }
        protected abstract List<IRetransmitterData> OnDecode(byte[] encodedData);

        [System.Diagnostics.DebuggerStepThrough]
        public void Encode()
        {
            try
            {
                this.Exception = null;
                // If OnEncode throws, EncodedData keeps its previous value.
                this.EncodedData = this.OnEncode();
            }
            catch (Exception exc)
            {
                this.OnExeceptionChanging(exc);
            }
        }

        protected abstract byte[] OnEncode();
    }
}
