/*
 * Answer to UpdateFirmware holding just a status code; the status constructor encodes immediately,
 * and the byte constructor decodes through AnswerBase, which reads byte 0.
 */
namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Answers
{
    public class UpdateFirmware : AnswerBase
    {
        #region Constructors

        public UpdateFirmware()
        {
        }

        public UpdateFirmware(byte[] encodedData)
            : base(encodedData)
        {
        }

        public UpdateFirmware(StatusCodes statusCode)
        {
            StatusCode = statusCode;
            Encode();
        }

        #endregion

        public override CommandCodes Code { get { return CommandCodes.UpdateFirmware; } }
    }
}
