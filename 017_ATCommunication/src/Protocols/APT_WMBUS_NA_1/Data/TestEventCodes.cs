/*
 * Explicit byte codes 0 to 7 in order, so reordering lines keeps every value.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1.Data
{
    public enum TestEventCodes : byte
    {
        Nfc=0,
        CommunicationWithMemory=1,
        MagneticFieldStored = 2,
        MagneticFieldCurrent = 3,
        IsCurrentWaterInWithinArea = 4,
        IsCurrentUnknownMagnet = 5,
        DryDetectionFlag = 6,
        RadioDataSendMark = 7

    }
}
