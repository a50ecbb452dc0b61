using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using System;

namespace AT.Communication.Protocols.CerisDongle.Commands.Commands
{
    /// <summary>
    /// Base class for dongle commands
    /// </summary>
    public abstract class CommandBase : CommandDataRequest<UInt16>, ICommand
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
                // Same two-character code rule as ResponseBase, so codes that share their first
                // two letters collide.
                return BitConverterExtension.ToUInt16(BitConverterExtension.GetBytes(this.Command, 0, 2), 0, true);
            }
        }

        #endregion Public Properties
    }
}
