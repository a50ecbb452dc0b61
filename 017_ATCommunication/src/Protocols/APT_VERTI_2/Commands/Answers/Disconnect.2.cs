/*
 * Answer to Disconnect that carries only AnswerBase's status byte; the status constructor encodes
 * at once, while the byte constructor decodes through AnswerBase.
 */
namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public class Disconnect : AnswerBase
    {
        #region Constructors

        public Disconnect()
        {
        }

        public Disconnect(byte[] encodedData)
            : base(encodedData)
        {
        }

        public Disconnect(StatusCodes statusCode)
        {
            StatusCode = statusCode;
            Encode();
        }

        #endregion

        public override CommandCodes Code { get { return CommandCodes.Disconnect; } }
    }
}
