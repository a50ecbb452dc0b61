/*
 * Requests the magnetic contact state and decodes the one-byte reply into IsClosed, which stays
 * null until a reply is decoded.
 */
using System;

namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Commands.Overlay
{
    public class OverlayMagContactGetStateCommand : CommandDataBase
    {
        public bool? IsClosed { get; private set; }

        public override CommandTypes Type
        {
            get { return CommandTypes.OverlayMagContactGetState; }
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
            if (data == null)
                throw new ArgumentNullException("data");

            // Any length other than one throws ArgumentOutOfRangeException.
            if (data.Length != 1)
                throw new ArgumentOutOfRangeException("data");

            // Only 0x0F counts as closed; every other value, including 0x00, gives false.
            IsClosed = data[0] == 0x0F;
        }
    }
}
