/*
 * Sends the OverlayMagContactOff command type with an empty payload; the empty DecodeRecivedData
 * ignores any reply.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayMagContactOffCommand : CommandDataBase
    {
        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayMagContactOff; }
        }

        protected override void DecodeCommandData(byte[] commandData)
        {
        }

        protected override byte[] EncodeCommandData()
        {
            return new byte[0];
        }

        public override void DecodeRecivedData(byte[] data)
        {
        }
    }
}
