/*
 * Sends the OverlayMagContactOn command type with an empty payload. It defines no reply parsing of
 * its own, so that is left to CommandDataBase.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayMagContactOnCommand : CommandDataBase
    {
        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayMagContactOn; }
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
