using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Перевести в заводской режим.
    /// </summary>
    public class EnterStockMode:CommandDataRequest<byte>
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.EnterStockMode; } }
    }
}
