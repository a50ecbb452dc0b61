/*
 * Base for replies, whose payload starts with the response type byte followed by subclass data.
 * Encoding puts the type byte in front of EncodeCommandData's bytes. Decoding checks that first
 * byte against Type and then hands the whole array, type byte included, to DecodeCommandData.
 * IsRequest, IsResponse and CommandType are sealed here, so every subclass reports itself as a
 * response of its Type.
 */
using System;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public abstract class ResponseBase : CommandBase
    {
        public abstract ResponseTypes Type { get; }

        protected abstract void DecodeCommandData(byte[] commandData);

        protected abstract byte[] EncodeCommandData();


        public sealed override bool IsRequest { get { return false; } }

        public sealed override bool IsResponse { get { return true; } }

        public sealed override byte CommandType
        {
            get { return (byte)Type; }
        }

        protected override byte[] OnEncode()
        {
            var ret = EncodeCommandData();

            // One extra slot for the type byte; two data bytes give a three-byte result with the
            // type at index 0.
            var result = new byte[ret.Length + 1];

            result[0] = (byte) Type;

            ret.CopyTo(result, 1);

            return result;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
                throw new ArgumentNullException("encodedData");

            if (encodedData.Length == 0)
                throw new ArgumentOutOfRangeException("encodedData");

            // Rejects a payload whose first byte belongs to a different response type, before the
            // subclass sees it.
            if (encodedData[0] != (byte) Type)
                throw new Exception("Invalid command type");

            // The full array is passed, so subclasses skip the type byte themselves.
            DecodeCommandData(encodedData);
        }

        public override string ToString()
        {
            return Type.ToString();
        }
    }
}
