/*
 * Modbus exception codes 1–8. No member is 0, so a default StatusCodes has no name.
 */
namespace AT.Communication.Protocols.Modbus.Rtu
{
    public enum StatusCodes
    {
        IllegalFunction=1,
        IllegalDataAddress=2,
        IllegalDataValue=3,
        SlaveDeviceFailure=4,
        Acknowledge=5,
        DeviceBusy=6,
        NegativeAcknowledge=7,
        MemoryParityError=8
    }
}
