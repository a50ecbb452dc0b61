using AT;
using AT.Communication;
using AT.Communication.Protocols;
using Apt.Utils.Conversion;



namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    /// <summary>
    /// Trida pro prikaz EnterBootload.
    /// </summary>
    public class EnterBootload : CommandBase
    {
        #region Public properties

        /// <summary>Specifies command code.</summary>
        public override CommandCodes Code { get { return CommandCodes.EnterBootload; } }

        #endregion
        #region Constructor

        /// <summary>
        /// Class constructor.
        /// </summary>
        public EnterBootload()
        {
            // The command has no parameters, so it is encoded as soon as it is constructed.
            // Callers never need to call Encode themselves.
            Encode();
        }



        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="encodedData">Encoded data.</param>
        public EnterBootload(byte[] encodedData) : base(encodedData)
        {
        }

        #endregion
    }
}
