using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Команда ПРИНУДИТЕЛЬНО открыть канал связи с АСКУЭ 
    /// </summary>
    public class ForceTransmission: CmdCloseTransmission
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code
        {
            // Reuses the CmdCloseTransmission layout with the ForceTransmission code.
            get { return CommandCodes.ForceTransmission; }
        }
    }
}
