namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_51
{
    /// <summary>Fields of the manufacturer data in the order they are sent; the value is the register number.</summary>
    public enum EitnApplicationData : byte
    {
        MeterReadingDate,
        BearingsPreviousYear,
        EnergyCurrent,
        EnergyPrevious,
        TransmissionDate,
        PreviousAverageTemperature,
        PowerPrevious,
        PeakPowerUsagePrevious,
    }
}
