/*
 * Extracts a wireless M-Bus frame from a buffered-entry reply. The byte overload replaces the base
 * one, so the bytes are never turned into text. The string overload does nothing, so WmbusFrame is
 * set only by the byte path.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.Wmbus;

namespace AT.Communication.Protocols.AT_WMBUS_06_1.Commands.Responses
{
    /// <summary>
    /// Requests a buffered entry (#telegram, #message) from the converter.
    /// </summary>
    public class Konv1CmdReadEntryNr : Data.CommandDataResponse
    {
        public Wmbus.Frame WmbusFrame { get; set; }

        public string CommandDataStr { get; private set; }

        public override string Code { get { return "#readentry"; } }

        #region Constructors

        public Konv1CmdReadEntryNr(string commandDataStr)
        {
            CommandDataStr = commandDataStr;
        }

        protected override void OnDecode(string encodedData)
        {
            
        }

        #endregion

        protected override void OnDecode(byte[] encodedData)
        {

           // Searches for the first ':' byte, which must be followed by a space before anything is
           // decoded.
           var colonIndex = encodedData.ToList().IndexOf(0x3A);

           if (colonIndex > -1 && encodedData[colonIndex + 1] == 0x20)
           {
               // The telegram starts four bytes after the colon and leaves out the last two bytes.
               // For example, 30 bytes with the colon at index 10 give 14 bytes, taken from
               // indices 14 to 27.
               byte[] telegram = new byte[encodedData.Length - (colonIndex + 6)];

               Array.Copy(encodedData, colonIndex + 4, telegram, 0, encodedData.Length - (colonIndex + 6));

                // The first telegram byte is the length L. For L = 44: ceil(35/16) is 3, plus 1 is
                // 4, times 2 is 8, and adding L + 1 gives 53 bytes to copy. A telegram shorter
                // than that makes Array.Copy throw.
                var frameLength = (((int)Math.Ceiling((telegram[0] - 9) / 16.0f)) + 1) * 2 + telegram[0] + 1;

                if (frameLength > 0)
                {
                    // A zero first byte with at least 11 bytes present builds no frame, so
                    // WmbusFrame stays unset.
                    if (telegram[0] == 0 && telegram.Length >= 11)
                    {
                        var heading = new byte[11];
                        Array.Copy(telegram, 0, heading, 0, heading.Length);
                    }
                    else
                    {
                        var mbusCommand = new byte[frameLength];
                        Array.Copy(telegram, 0, mbusCommand, 0, mbusCommand.Length);

                        WmbusFrame = new Wmbus.Frame(mbusCommand, true);
                    }
                }
            }
        }
    }
}
