/*
 * Reply of the UfrmData type that carries raw data. Decoding drops the first two payload bytes,
 * stores the rest in Data, then calls DecodeData so subclasses can parse fixed fields. Encoding
 * returns Data, or an empty array when Data is unset.
 */
using System;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public abstract class UfrmDataResponseBase : ResponseBase
    {
        public byte[] Data { get; set; }

        public override ResponseTypes Type
        {
            get { return ResponseTypes.UfrmData; }
        }

        protected override void DecodeCommandData(byte[] responseData)
        {
            if (responseData == null)
                throw new ArgumentNullException("responseData");


            if (responseData.Length == 0)
                throw new ArgumentOutOfRangeException("responseData");

            // The first two bytes are skipped, so a 6-byte payload yields 4 data bytes. A one-byte
            // payload makes the length negative, and the allocation throws.
            Data = new byte[responseData.Length - 2];

            Array.Copy(responseData, 2, Data, 0, Data.Length);   

            DecodeData(Data);
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to read their fields from Data.
        /// </summary>
        protected virtual void DecodeData(byte[] data)
        {
            
        }

        protected override byte[] EncodeCommandData()
        {
            return Data ?? new byte[0];
        }
    }
}
