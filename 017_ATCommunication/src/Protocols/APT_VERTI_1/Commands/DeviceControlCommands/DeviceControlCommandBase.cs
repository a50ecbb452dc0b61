/*
 * The base for device-control requests, keyed by the DeviceControlCommands enum instead of
 * CommandCodes. As with CommandBase, the byte constructor decodes immediately and subclasses
 * define the payload.
 */
using AT.Communication.Protocols.APT_VERTI_1.Commands.Commands;
using AT.Communication.Protocols.APT_VERTI_1.Enums;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_VERTI_1.Commands.DeviceControlCommands
{
    public abstract class DeviceControlCommandBase
        : CommandDataRequest<AT.Communication.Protocols.APT_VERTI_1.Enums.DeviceControlCommands>
    {
        public DeviceControlCommandBase()
        { }

        public DeviceControlCommandBase(byte[] encodedData)
        {
            Decode(encodedData);
        }
    }
}
