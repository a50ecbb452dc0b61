/*
 * Base for the text-protocol commands. Decode and Encode wrap the subclass hooks, keep the raw or
 * produced text in Data, and pass exceptions to OnExeceptionChanging instead of letting them
 * escape. The byte decode converts the bytes to an ASCII string and takes the string path. The
 * byte encode serializes whatever Data holds, so Encode must run first for it to reflect the
 * current properties.
 */
using System;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Data
{
    public abstract class CommandData : CommandDataBase
    {
        public abstract string Code { get; }

        protected abstract void OnDecode(string encodedData);
        protected abstract string OnStringEncode();

        public string Data { get; protected set; }

        public override string ToString()
        {
            return string.Format("Command: {0}", Code);
        }

        protected override byte[] OnEncode()
        {
            return Data == null ? ArrayExtension.Empty : Data.GetBytes();
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException("encodedData");
            }

            Decode(encodedData.ToAsciiString());
        }

        public void Decode(string encodedData)
        {
            try
            {
                Exception = null;
                // Data is assigned before parsing, so the raw payload stays available even when
                // OnDecode throws.
                Data = encodedData;
                OnDecode(encodedData);
            }
            catch (Exception e)
            {
                OnExeceptionChanging(e);
            }
        }

        public void Encode()
        {
            try
            {
                Exception = null;
                // If OnStringEncode throws, Data keeps its previous value because the assignment
                // never completes.
                Data = OnStringEncode();
            }
            catch (Exception e)
            {
                OnExeceptionChanging(e);
            }
        }
    }
}
