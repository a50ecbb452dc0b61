/*
 * Sends the OverlayVccOn command type with an empty payload and defines no reply parsing of its
 * own.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayVccOnCommand : CommandDataBase
    {
        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayVccOn; }
        }

        protected override void DecodeCommandData(byte[] commandData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            return new byte[0];
        }
    }
}
