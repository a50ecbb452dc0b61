/*
 * Request that selects which of four interfaces to reset. Each selected interface takes one byte,
 * so the payload is zero to four bytes long. The flag constructor encodes at once and the byte
 * constructor decodes at once, so either kind of instance is ready to use.
 */
using System;
using AT.Communication.Protocols.CommandsData;

namespace AT.Communication.Protocols.APT_GSM_UT_1.Commands.Requests
{
    public class ResetInterfaceState : CommandDataRequest<byte>
    {
        public ResetInterfaceState()
        {
        }

        public ResetInterfaceState(bool resetInterface0, bool resetInterface1, bool resetInterface2, bool resetInterface3)
        {
            ResetInterface0 = resetInterface0;
            ResetInterface1 = resetInterface1;
            ResetInterface2 = resetInterface2;
            ResetInterface3 = resetInterface3;

            Encode();
        }

        public ResetInterfaceState(byte[] encodedData)
        {
            Decode(encodedData);
        }

        public bool ResetInterface0 { get; private set; }

        public bool ResetInterface1 { get; private set; }

        public bool ResetInterface2 { get; private set; }

        public bool ResetInterface3 { get; private set; }

        /// <summary>
        /// The command code is a literal here rather than a CommandCodes constant.
        /// </summary>
        public override byte Code
        {
            get { return 0x2D; }
        }

        protected override void OnDecode(byte[] encodedData)
        {
            // All four flags are cleared first, so any interface that is not listed in the data
            // ends up false.
            if (encodedData == null) throw new ArgumentNullException("encodedData");

            ResetInterface0 = false;
            ResetInterface1 = false;
            ResetInterface2 = false;
            ResetInterface3 = false;

            for (var i = 0; i < encodedData.Length; i++)
            {
                // Only the first four bytes are read and the rest are ignored; a repeated
                // interface byte just sets the same flag again.
                if (i == 4) break;

                switch (encodedData[i])
                {
                    case ((byte)Interfaces.Interface0):
                        ResetInterface0 = true;
                        break;
                    case ((byte)Interfaces.Interface1):
                        ResetInterface1 = true;
                        break;
                    case ((byte)Interfaces.Interface2):
                        ResetInterface2 = true;
                        break;
                    case ((byte)Interfaces.Interface3):
                        ResetInterface3 = true;
                        break;
                    default:
                        // A byte that is not one of the four interface values rejects the whole
                        // payload, even after some flags were already set.
                        throw new ArgumentException("Invalid interface number", "encodedData");
                }
            }
        }

        protected override byte[] OnEncode()
        {
            // The array size equals the number of true flags; for example, flags 1 and 3 give a
            // two-byte array.
            var data = new byte[(ResetInterface0 ? 1 : 0) + (ResetInterface1 ? 1 : 0) + (ResetInterface2 ? 1 : 0) + (ResetInterface3 ? 1 : 0)];

            // Starts at -1 so that the first ++i writes index 0, and each selected interface after
            // that moves to the next slot in ascending interface order.
            var i = -1;

            if (ResetInterface0) ++i;
            if (ResetInterface1) data[++i] = (byte)Interfaces.Interface1;
            if (ResetInterface2) data[++i] = (byte)Interfaces.Interface2;
            if (ResetInterface3) data[++i] = (byte)Interfaces.Interface3;

            return data;
        }
    }
}
