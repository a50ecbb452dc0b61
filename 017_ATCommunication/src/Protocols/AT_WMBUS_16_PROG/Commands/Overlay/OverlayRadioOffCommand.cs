/*
 * Sends the OverlayRadioOff command type with an empty payload and defines no reply parsing of its
 * own.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayRadioOffCommand : CommandDataBase
    {
        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayRadioOff; }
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
