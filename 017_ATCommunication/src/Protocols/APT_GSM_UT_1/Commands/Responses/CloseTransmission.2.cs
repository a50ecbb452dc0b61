using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Команда закрыть зашифрованный канал связи с Интернетом
    /// </summary>
    public class CloseTransmission: CmdCloseTransmission
    {

        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code
        {
            // Layout comes from CmdCloseTransmission; only the code differs.
            get { return CommandCodes.CloseTransmission; }
        }
    }
}
