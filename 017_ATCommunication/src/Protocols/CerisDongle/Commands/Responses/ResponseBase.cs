using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.CerisDongle.Commands.Responses
{
    /// <summary>
    /// Base class for dongle responses
    /// </summary>
    public abstract class ResponseBase : CommandDataResponse<UInt16, Byte>, ICommand
    {
        #region Public Properties

        /// <summary>
        /// Command Code
        /// </summary>
        public abstract string Command
        {
            get;
        }

        /// <summary>
        /// Data without encryption
        /// </summary>
        public virtual byte[] DataWithoutEncryption
        {
            get { return this.EncodedData; }
        }

        /// <summary>
        /// Command code as char[0] + char[1] in uint16
        /// </summary>
        public override UInt16 Code
        {
            get
            {
                // Only the first two characters count, so "SN" and "SNOK" share a code; the true
                // flag sets the byte order.
                return BitConverterExtension.ToUInt16(BitConverterExtension.GetBytes(this.Command, 0, 2), 0, true);
            }
        }

        #endregion Public Properties
    }
}
