/*
 * Byte application selectors 0x00–0x0D, with All at 0x00. Byte 0x07 has no member, so it converts
 * to an unnamed value.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum ApplicationSelect : byte
    {
        All = 0x00,
        UserData = 0x01,
        SimpleBilling = 0x02,
        EnhancedBilling = 0x03,
        MultiTariffBilling  = 0x04,
        InstaneousValues = 0x05,
        LoadProfileValuesForRegulation = 0x06,
        InstallationAndStartup= 0x08,
        Testing = 0x09,
        Calibration = 0x0A,
        Manufacturing = 0x0B,
        Development = 0x0C,
        Selftest = 0x0D
    }
}
