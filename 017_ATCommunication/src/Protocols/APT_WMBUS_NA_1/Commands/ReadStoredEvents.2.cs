/*
 * A read command for stored events that passes ReadCommandsCodes.ReadStoredEvents and the caller's
 * ReadEventsFlags to ReadCommandBase, which encodes both. The two-argument constructor sets no
 * address, code or flags.
 */
using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    public class ReadStoredEvents : ReadCommandBase
    {
        public ReadStoredEvents(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address, byte acc, ReadEventsFlags events)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.ReadStoredEvents, events)
        {
        }

        public ReadStoredEvents(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey) : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
