/*
 * Numbers the AT_Wmbus_G_01 wM-Bus parameters consecutively from 0x00 to 0x0B, one code per
 * member.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public enum WmbusParameters
    {
        FactoryNo               = 0x00,
        DeviceDate              = 0x01,
        CurrentConsumption      = 0x02,
        SettlementDate          = 0x03,
        ConsumptionOfSettlementDate = 0x04,
        Status                  = 0x05,
        BatteryState            = 0x06,
        GasMeterType            = 0x07,
        NozzleSpacing           = 0x08,
        ProductionYear          = 0x09,
        AlternativeNo           = 0x0A,
        /// <summary>
        /// DeviceDateTypeI is not placed beside DeviceDate (0x01) but takes the next free number
        /// after AlternativeNo.
        /// </summary>
        DeviceDateTypeI         = 0x0B,
    }
}
