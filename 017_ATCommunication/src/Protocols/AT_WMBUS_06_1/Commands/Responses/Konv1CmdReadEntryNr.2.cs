/*
 * Extracts a Wmbus.Frame from the raw reply bytes of a read-entry request. The string decode does
 * nothing; all parsing happens in the byte overload, which Frame calls with the frame's
 * EncodedData.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.AT_WMBUS_06_1.Data;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    public class Konv1CmdReadEntryNr : CommandDataResponse
    {
        public Wmbus.Frame WmbusFrame { get; set; }

        public override string Code
        {
            get { return CommandStrings.Konv1ReadEntry; }
        }

        protected override void OnDecode(string encodedData)
        {
        }

        protected override void OnDecode(byte[] encodedData)
        {
            // Finds the first 0x3A byte. A 0x20 must follow it directly, otherwise WmbusFrame
            // stays unset.
            var length = encodedData.ToList().IndexOf((byte)0x3A);
            if (length > -1)
            {
                if (encodedData[length + 1] == 0x20)
                {
                    // M starts four bytes after the marker and leaves out the last two input
                    // bytes, so at least six bytes must follow from the marker onward.
                    var M = new byte[encodedData.Length - (length + 6)];
                    Array.Copy(encodedData, length + 4, M, 0, encodedData.Length - (length + 6));
                    // M[0] is the length byte. For M[0] = 44: ceil(35/16.0) = 3, plus 1 gives 4,
                    // and WMBUSLength = 2*4 + 44 + 1 = 53 bytes taken from M.
                    var ASCLength = (int)Math.Ceiling(((M[0] - 9) / 16.0)) + 1;
                    var WMBUSLength = ASCLength * 2 + M[0] + 1;
                    if (WMBUSLength > 0)
                    {
                        if (M[0] == 0 && M.Length >= 11)
                        {
                            var bytes = new byte[11];
                            Array.Copy(M, 0, bytes, 0, bytes.Length);
                        }
                        else
                        {
                            // M must hold at least WMBUSLength bytes, or Array.Copy throws
                            // ArgumentException.
                            var response = new byte[WMBUSLength];
                            Array.Copy(M, 0, response, 0, response.Length);
                            WmbusFrame = new Wmbus.Frame(response, true);
                        }
                    }
                }
            }

            //    for WMBUS V3 WMBUSLenght is 2X+Y+1 X=ASCLenght ((x-9)/16) Y = HexWMBUSLenght(Y)
        }
    }
}
