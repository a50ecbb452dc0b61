using AT.Communication.Devices.Wmbus.Converters.APT_VERTI_1;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Answers;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Responses
{
    /// <summary>
    /// Переход в загрузчик ради записи новой или фиксированной конфигурации.
    /// </summary>
    public class SwitchToWirelessBootloader : CmdSwitchToWirelessBootloader
    {
        /// <summary>
        /// Код команды.
        /// </summary>
        public override byte Code
        {
            // Reuses the CmdSwitchToWirelessBootloader layout with its own code.
            get { return CommandCodes.SwitchToWirelessBootloader; }
        }
    }
}
