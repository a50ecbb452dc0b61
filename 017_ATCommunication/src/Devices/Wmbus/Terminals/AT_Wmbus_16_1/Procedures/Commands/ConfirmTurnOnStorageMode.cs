/*
 * One-frame command whose request is the device's T2 frame confirming the switch to storage mode;
 * reply handling and completion come from SendFrameCommand.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands.Bases;
using AT.Communication.Procedures.Bases.Commands;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Commands
{
    #region Class ConfirmTurnOnStorageMode

    internal class ConfirmTurnOnStorageMode : SendFrameCommand
    {
        public ConfirmTurnOnStorageMode(Device terminalDevice) : base(terminalDevice) {}

        protected override Frame CreateFrame(Device terminalDevice)
        {
            // The device builds the frame when the command runs, so the frame reflects the device
            // state at that moment.
            return terminalDevice.GetFrameT2ToConfirmTurnOnStorageMode();
        }
    }

    #endregion
}
