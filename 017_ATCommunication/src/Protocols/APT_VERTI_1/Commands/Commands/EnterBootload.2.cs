using AT.Communication.Protocols.APT_VERTI_1.Enums;
using System;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// APT Enter bootloader command
    /// </summary>
    public class EnterBootload : CommandBase
    {
        #region ctor
        /// <summary>
        /// ctor
        /// </summary>
        public EnterBootload() => Encode();

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="encodedData"></param>
        /// <exception cref="ArgumentNullException"><paramref name="encodedData"/> is <see langword="null"/></exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="encodedData"/> is invalid</exception>
        public EnterBootload(byte[] encodedData) : base(encodedData) { }
        #endregion

        /// <summary>
        /// This command has no payload fields and uses the base encoding as is.
        /// </summary>
        public override CommandCodes Code => CommandCodes.EnterBootload;
    }
}
