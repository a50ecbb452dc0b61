using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.St1.Commands.Requests
{
    /// <summary>
    /// Klasa określająca procedurę wystąpienia zdarzenia.
    /// </summary>
    /// <seealso cref="AT.Communication.Protocols.CommandsData.CommandDataRequest{AT.Communication.Protocols.St1.CommandCode}" />
    public class ProtCmdProgEnd : CommandDataRequest<CommandCode>
    {
        /// <summary>
        /// Возвращает код commanda
        /// </summary>
        public override CommandCode Code
        {
            // Request that ends a programming session; it has no payload fields.
            get { return CommandCode.ProtCmdProgEnd; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtCmdProgEnd"/> class.
        /// </summary>
        public ProtCmdProgEnd()
        {
        }
    }
}
