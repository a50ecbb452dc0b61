/*
 * Standard Modbus exception codes 1 to 8; zero has no member, so default(StatusCodes) matches
 * none.
 */
namespace AT.Communication.Protocols.Modbus.Rtu
{
    public enum StatusCodes : int
    {
        IllegalFunction = 0x01,

        IllegalDataAddress = 0x02,

        IllegalDataValue = 0x03,

        SlaveDeviceFailure = 0x04,

        Acknowledge = 0x05,

        DeviceBusy = 0x06,

        NegativeAcknowledge = 0x07,

        MemoryParityError = 0x08
    }
}
