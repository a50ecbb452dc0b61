/*
 * Splits a nine-byte data block into three three-byte arrays: bytes 0-2 go to Signals, 3-5 to Min
 * and 6-8 to Max. Null or any other length throws before the arrays are touched.
 */
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UscSignalsResponse : UfrmDataResponseBase
    {
        #region Publics

        /// <summary>
        /// The arrays are allocated once and overwritten in place by each decode.
        /// </summary>
        public byte[] Signals = new byte[3];
        public byte[] Min = new byte[3];
        public byte[] Max = new byte[3];

        #endregion Publics

        #region Protected Methods

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (data.Length != 9)
            {
                throw new ArgumentOutOfRangeException("Wrong data lenght");
            }

            Array.Copy(data, 0, Signals, 0, 3);
            Array.Copy(data, 3, Min, 0, 3);
            Array.Copy(data, 6, Max, 0, 3);
        }

        #endregion Protected Methods
    }
}
