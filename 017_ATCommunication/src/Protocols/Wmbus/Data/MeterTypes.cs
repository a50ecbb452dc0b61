/*
 * Names meter and device kinds by integer value; members with no explicit value take the previous
 * value plus one, so the numbers matter, not the order.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum MeterTypes
    {
        Other,
        Oil,
        Electricity,
        Gas,
        Heat,
        Steam,
        WarmWater,
        Water,
        HeatCostAllocator,
        CompressedAir,
        CoolingLoadMeterOutlet,
        CoolingLoadMeterInlet,
        HeatInlet,
        HeatCoolingLoadMeter,
        BusSystemComponent,
        UnknownMedium,
        /// <summary>
        /// Numbering jumps here: 16 to 19 have no member, so HotWater is 21 and GasDetector is 28.
        /// </summary>
        CalorificValue = 20,
        HotWater,
        ColdWater,
        DualRegister,
        Pressure,
        AdConverter,
        SmokeDetector,
        RoomSensor,
        GasDetector,
        ElectricityBreaker = 32,
        Valve,
        CustomerUnit = 37,
        WasteWater = 40,
        Garbage,
        CommunicationController = 49,
        UnidirectionalRepeater,
        BidirectionalRepeater,
        RadioConverterSystemSide = 54,
        RadioConverterMeterSide

    }


}
