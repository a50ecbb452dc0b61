/*
 * Answer to SetServer with no payload beyond AnswerBase's status byte; building it from a status
 * code encodes it at once, and decoding ignores any bytes after the status.
 */
using AT.Communication.Protocols.APT_VERTI_2.Enums;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public class SetServer : AnswerBase
    {
        #region Constructors

        public SetServer()
        {
        }

        public SetServer(byte[] encodedData)
            : base(encodedData)
        {
        }

        public SetServer(StatusCodes statusCode)
        {
            StatusCode = statusCode;
            Encode();
        }

        #endregion

        public override CommandCodes Code { get { return CommandCodes.SetServer; } }
    }
}
