/*
 * Request that sends a list of event codes to clear. EnumExtensionT folds the list into one 16-bit
 * value, which is written as 2 bytes, and decoding expands those 2 bytes back into a list.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Communication.Protocols.CommandsData;
using Apt.Utils.Conversion;
using Apt.Utils;

namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests
{
    public class CmdClearEventsDetails : CommandDataRequest<byte>
    {
        public IList<EventCodes> Events { get; private set; }

        public override byte Code
        {
            get { return CommandCodes.ClearEventsDetails; }
        }

        public CmdClearEventsDetails(List<EventCodes> events)
        {
            Events = events;
        }

        public CmdClearEventsDetails()
        {
        }

        protected override void OnDecode(byte[] encodedData)
        {
            var vals = EnumExtensionT<EventCodes>.GetValues(encodedData.ToUInt16(0, true));
            Events = vals.ToList();
        }

        protected override byte[] OnEncode()
        {
            // Events must be set before encoding, because the parameterless constructor leaves the
            // list null.
            return BitConverterExtension.GetBytes(EnumExtensionT<EventCodes>.ToUInt16(Events), true);
        }
    }
}
