/*
 * Generic base for request commands keyed by a struct code type. IsRequest is true and IsResponse
 * false. By default, encoding returns ArrayExtension.Empty and decoding ignores its input, so a
 * derived request overrides whichever side it needs.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.CommandsData
{
    public abstract class CommandDataRequest<TCommandCode> : CommandDataBase
        where TCommandCode : struct, IComparable, IFormattable
    {
        public abstract TCommandCode Code { get; }

        public override string ToString()
        {
            return string.Format("Command: {0}", Code);
        }

        #region CommandDataBase

        public override bool IsRequest
        {
            get { return true; }
        }

        public override bool IsResponse
        {
            get { return false; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
        }

        protected override byte[] OnEncode()
        {
            return ArrayExtension.Empty;
        }

        #endregion
    }
}
