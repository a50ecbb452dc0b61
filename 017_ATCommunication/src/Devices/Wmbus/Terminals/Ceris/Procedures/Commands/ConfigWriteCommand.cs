/*
 * Command whose outgoing frame comes from Device.GetWriteConfigFrame; CommandBase decodes the
 * answer.
 */
using AT.Communication.Protocols.Frames;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris.Procedures.Commands
{
    class ConfigWriteCommand : CommandBase
    {
        public ConfigWriteCommand(Device terminalDevice, bool alwaysCreateNewFrame)
            : base(terminalDevice, alwaysCreateNewFrame)
        {
        }

        protected override FrameBase CreateFrame(TerminalDeviceBase terminalDevice)
        {
            // Casts the TerminalDevice property instead of the parameter; the constructor accepts
            // only a Ceris Device.
            return ((Device)TerminalDevice).GetWriteConfigFrame();
        }
    }
}
