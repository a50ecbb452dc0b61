/*
 * The shared base for requests keyed by CommandCodes. Its byte constructor decodes at once, and
 * subclasses override OnDecode and OnEncode for their own payload bytes.
 */
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.Commands
{
    public abstract class CommandBase
        : CommandDataRequest<CommandCodes>
    {
        public CommandBase()
        { }

        public CommandBase(byte[] encodedData)
        {
            Decode(encodedData);
        }
    }
}
