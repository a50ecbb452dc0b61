/*
 * Queues the frame that confirms turning on storage mode. The frame's content comes entirely from
 * the device's GetFrameT2ToConfirmTurnOnStorageMode, and sending is left to SendFrameCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    internal class ConfirmTurnOnStorageMode : SendFrameCommand
    {
        public ConfirmTurnOnStorageMode(Device terminalDevice)
            : base(terminalDevice)
        {
        }

        protected override Frame CreateFrame(Device terminalDevice)
        {
            return terminalDevice.GetFrameT2ToConfirmTurnOnStorageMode();
        }
    }
}
