using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Command base class
    /// </summary>
    public abstract class CommandBase : CommandDataRequest<CommandCodes>
    {
        #region ctor
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public CommandBase() { }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public CommandBase(byte[] encodedData) { Decode(encodedData); }
        #endregion
    }
}
