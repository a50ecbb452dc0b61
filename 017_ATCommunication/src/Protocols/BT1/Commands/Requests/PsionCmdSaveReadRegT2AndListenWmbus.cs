/*
 * Uses the same layout and encoding as PsionCmdSaveReadRegT2 but sends under the combined
 * save/read T2 and listen code. The shorter constructor always requires a response, and the answer
 * is decoded as Answers.PsionCmdSaveReadRegT2AndListenWmbus.
 */
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.BT1.Commands.Requests
{
    public class PsionCmdSaveReadRegT2AndListenWmbus : PsionCmdSaveReadRegT2
    {
        public PsionCmdSaveReadRegT2AndListenWmbus(byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Wmbus.Frame wmbusFrame) : base(true, swFrom, swTo, encryptionMode, sendNke, wmbusFrame) {
        }
        public PsionCmdSaveReadRegT2AndListenWmbus(bool isResponseRequired, byte swFrom, byte swTo, EncryptionModes encryptionMode, bool sendNke, Wmbus.Frame wmbusFrame) 
            : base(isResponseRequired, swFrom, swTo, encryptionMode, sendNke, wmbusFrame) {
        }

        public override CommandCode Code { get { return CommandCode.PsionCmdSaveReadRegT2AndListenWmbus; } }
    }
}
