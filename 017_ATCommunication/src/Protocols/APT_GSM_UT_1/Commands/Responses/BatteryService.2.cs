using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Работы с батареей.
    /// Стираются резервные EEPROM и SRAM.
    /// </summary>
    public class BatteryService:CommandDataResponse<byte, byte>
    {
        /// <summary>
        ///     Код команды.
        /// </summary>
        public override byte Code
        {
            // Shares the request code; the response carries no payload of its own.
            get { return CommandCodes.BatteryService; }
        }
    }
}
