/*
 * Generic base for response commands with a command code and a status code. IsRequest is false and
 * IsResponse true. By default, encoding returns ArrayExtension.Empty and decoding does nothing.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CommandsData
{
    public abstract class CommandDataResponse<TCommandCode, TStatusCode> : CommandDataBase
        where TCommandCode : struct, IComparable, IFormattable
        where TStatusCode : struct, IComparable, IFormattable
    {
        public abstract TCommandCode Code { get; }

        /// <summary>
        /// Only derived types or code in the same assembly can set this, so decoders there can
        /// record the status of a reply.
        /// </summary>
        public TStatusCode StatusCode { get; protected internal set; }

        public override string ToString()
        {
            return string.Format("Command: {0}", Code);
        }

        #region CommandDataBase

        public override bool IsRequest
        {
            get { return false; }
        }

        public override bool IsResponse
        {
            get { return true; }
        }

        protected override byte[] OnEncode()
        {
            return ArrayExtension.Empty;
        }

        protected override void OnDecode(byte[] encodedData)
        {
        }

        #endregion
    }
}
