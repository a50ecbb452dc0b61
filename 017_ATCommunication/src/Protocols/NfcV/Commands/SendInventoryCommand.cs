/*
 * Supplies a fixed three-byte frame for CommandTaskBase to send, the same bytes
 * SendGetSystemInfoCommandCustom sends before identifying a tag.
 */
using AT.Prototypes;

namespace AT.Communication.Protocols.NfcV.Commands
{
    public class SendInventoryCommand : CommandTaskBase
    {
        public SendInventoryCommand(INfcVDataSource dataSource, byte[] dataToWrite) : base(dataSource, dataToWrite)
        {      
        }

        public override byte[] GetCommandFrame(byte[] dataToWrite)
        {
            return new byte[] { 0x26, 0x01, 0x00 };
        }
    }
}
