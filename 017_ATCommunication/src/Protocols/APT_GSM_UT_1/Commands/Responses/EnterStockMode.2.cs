using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Перевести на заводской режим.
    /// </summary>
    public class EnterStockMode:CommandDataResponse<byte, byte>
    {
        /// <summary>
        ///     Код команды.
        /// </summary>
        public override byte Code
        {
            // Response without payload, shares the request code.
            get { return CommandCodes.EnterStockMode; }
        }
    }
}
