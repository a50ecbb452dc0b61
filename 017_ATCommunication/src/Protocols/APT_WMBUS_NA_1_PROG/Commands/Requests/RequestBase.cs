/*
 * Base for programming-protocol requests, whose wire form is one command byte taken from Type
 * followed by command-specific data. OnEncode prepends that byte to the output of
 * EncodeCommandData. OnDecode rejects null, empty or mismatched input and passes the remaining
 * bytes to DecodeCommandData. GetResponse returns null unless a subclass supplies the response
 * object for the reply.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses;
using System;
using System.Collections.Generic;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Requests
{
    public abstract class RequestBase : CommandBase
    {
        #region Public Properties

        public abstract RequestTypes Type { get; }
        public sealed override bool IsRequest => true;
        public sealed override bool IsResponse => false;

        #endregion Public Properties

        #region Public Methods

        public sealed override byte CommandType => (byte)Type;

        public override string ToString()
        {
            return Type.ToString();
        }

        public virtual ResponseBase GetResponse()
        {
            return null;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Example: type byte T with data {5} encodes as {T, 5}, and no data gives a single byte.
        /// </summary>
        protected override byte[] OnEncode()
        {
            var reqData = EncodeCommandData();
            var data = new byte[reqData.Length + 1];
            data[0] = (byte)Type;

            reqData.CopyTo(data, 1);

            return data;
        }

        protected override void OnDecode(byte[] encodedData)
        {
            if (encodedData == null)
            {
                throw new ArgumentNullException(nameof(encodedData));
            }

            if (encodedData.Length == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(encodedData));
            }

            var reqNum = encodedData[0];

            if (reqNum != (byte)Type)
            {
                throw new Exception("Invalid request type");
            }

            // A buffer holding only the command byte gives DecodeCommandData an empty array.
            var data = new byte[encodedData.Length - 1];
            Array.Copy(encodedData, 1, data, 0, data.Length);
            DecodeCommandData(data);
        }

        protected virtual void DecodeCommandData(byte[] requestData)
        {
        }

        protected virtual byte[] EncodeCommandData()
        {
            return new byte[0];
        }

        #endregion Protected Methods
    }
}
