using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Команда закрыть зашифрованный канал связи с Интернетом.
    /// </summary>
    public class CloseTransmission:CmdCloseTransmission
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.CloseTransmission; } }
    }
}
