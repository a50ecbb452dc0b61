using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    /// <summary>
    /// Работы с батареей.
    /// </summary>
    /// <remarks>Стирание резервных EEPROM и SRAM.</remarks> 
    public class BatteryService:CommandDataRequest<byte>
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code { get { return CommandCodes.BatteryService; } }

    }
}
