using AT.Communication.Protocols.APT_WMBUS_NA_1.Commands.Bases;
using AT.Communication.Protocols.APT_WMBUS_NA_1.Data;
using AT.Prototypes;

namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Commands
{
    /// <summary>
    /// A read stored events command (request).
    /// Returns two identical information frames (INF) with 36 byte length that contain the events records stored in meter at once.
    /// In ‘other’ branch, for each event, the event code and event date time is stored.
    /// </summary>
    public class ReadStoredEvents : ReadCommandBase
    {
        /// <summary>
        /// Request constructor.
        /// </summary>
        public ReadStoredEvents(CryptoEngineBase cryptoEngine, byte[] cryptographicKey, Address address,
            byte acc, ReadEventsFlags events)
            : base(cryptoEngine, cryptographicKey, address, acc, ReadCommandsCodes.StoredEvents, events)
        {
        }

        /// <summary>
        /// Response constructor.
        /// </summary>
        public ReadStoredEvents(CryptoEngineBase cryptoEngine, byte[] cryptoGraphicKey)
            : base(cryptoEngine, cryptoGraphicKey)
        {
        }
    }
}
