using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Komenda sprawdzenia połączenia z urządzeniem.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataRequest{AT.Communication.Protocols.St1.CommandCode}" />
    public class ProtCmdPing : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            // Ping request with an empty payload, used to check the device answers.
            get { return CommandCode.ProtCmdPing; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtCmdPing"/> class.
        /// </summary>
        public ProtCmdPing()
        {
        }
    }
}
