/*
 * Byte codes 0x00–0x03 naming what a test checks: NFC, memory, or the stored or current magnetic
 * field.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum TestEventCodes : byte
    {
        Nfc = 0x00,
        CommunicationWithMemory = 0x01,
        MagneticFieldStored = 0x02,
        MagneticFieldCurrent = 0x03
    }
}
