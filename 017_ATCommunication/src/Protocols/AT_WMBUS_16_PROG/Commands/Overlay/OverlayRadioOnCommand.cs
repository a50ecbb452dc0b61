/*
 * Sends the OverlayRadioOn command type with an empty payload and defines no reply parsing of its
 * own.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayRadioOnCommand : CommandDataBase
    {
        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayRadioOn; }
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
