using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Klasa określająca procedurę wystąpienia zdarzenia.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataRequest{AT.Communication.Protocols.St1.CommandCode}" />
    public class ProtCmdProgStart : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            // Request that starts a programming session; it has no payload fields.
            get { return CommandCode.ProtCmdProgStart; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtCmdProgStart"/> class.
        /// </summary>
        public ProtCmdProgStart()
        {
        }
    }
}
