/*
 * Decodes a two-byte data block into the unsigned Temperature value. Null or any length other than
 * two throws before Temperature changes.
 */
using Apt.Utils.Conversion;
using System;
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands.Responses
{
    public class UscTemperatureResponse : UfrmDataResponseBase
    {
        #region Public Properties

        public ushort Temperature { get; private set; }

        #endregion Public Properties

        #region Protected Methods

        protected override void DecodeData(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (data.Length != 2)
            {
                throw new ArgumentOutOfRangeException("Wrong data lenght");
            }

            // The 16-bit value is read from offset 0 and stored raw, with no scaling applied here.
            Temperature = BitConverterExtension.ToUInt16(data, 0, false);
        }

        #endregion Protected Methods
    }
}
