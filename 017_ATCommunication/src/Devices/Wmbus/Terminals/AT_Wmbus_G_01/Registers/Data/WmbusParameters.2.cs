/*
 * Parameter identifiers numbered 0 to 11 with no gap; DeviceDateTypeI, at 11, is separate from
 * DeviceDate at 1.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_G_01.Registers.Data
{
    public enum WmbusParameters
    {
        FactoryNo = 0,
        DeviceDate = 1,
        CurrentConsumption = 2,
        SettlementDate = 3,
        ConsumptionOfSettlementDate = 4,
        Status = 5,
        BatteryState = 6,
        GasMeterType = 7,
        NozzleSpacing = 8,
        ProductionYear = 9,
        AlternativeNo = 10,
        DeviceDateTypeI = 11
    }
}
