/*
 * Names the Ultrimis register codes 0x00 to 0x05, consecutive; the error-code registers for last
 * month, this month and current are 0x01 to 0x03.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers
{
    public enum RegisterCodes : byte
    {
        Volume                                      = 0x00,
        LastMonthManufacturerSpecificErrorCode      = 0x01,
        ThisMonthManufacturerSpecificErrorCode      = 0x02,
        CurrentManufacturerSpecificErrorCode        = 0x03,

        VolumeStorage1                              = 0x04,
        AccumulationNegativeContributionStorage2    = 0x05

    }
}
