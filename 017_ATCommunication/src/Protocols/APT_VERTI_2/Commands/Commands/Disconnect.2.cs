/*
 * Disconnect request with no fields of its own; the parameterless constructor encodes at once and
 * the byte constructor decodes the received payload.
 */
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_2.Commands.Commands
{
    public class Disconnect : CommandDataRequest<CommandCodes>
    {
        public Disconnect()
        {
            Encode();
        }

        public Disconnect(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public override CommandCodes Code { get { return CommandCodes.Disconnect; } }
    }
}
