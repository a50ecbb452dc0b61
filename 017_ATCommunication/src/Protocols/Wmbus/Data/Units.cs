/*
 * Lists measurement units as byte values, numbered from 0 in declaration order.
 */
namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum Units : byte
    {
        /// <summary>
        /// Only NoUnit has a fixed value; adding a member mid-list shifts every later value, and
        /// RfLevelDbm is now 39.
        /// </summary>
        NoUnit = 0,
        FrequencyHz,
        PhaseDegree,
        HumidityPrecent,
        EnergyWh,
        EnergyMWh,
        EnergyKj,
        EnergyGj,
        EnergykVaRh,
        EnergykVah,
        EnergykMCal,
        VolumeL,
        VolumeM3,
        VolumeFeet3,
        MassKg,
        MassT,
        TimeSeconds,
        TimeMinutes,
        TimeHours,
        TimeDays,
        TimeMonths,
        TimeYears,
        PowerW,
        PowerMw,
        PowerKjH,
        PowerKvaR,
        PowerGjh,
        PowerKvA,
        VolumeFlowLh,
        VolumeFlowLMin,
        VolumeFlowMls,
        VolumeFlowM3H,
        MassFlowKgh,
        TempC,
        TempMk,
        PressureMBar,
        VoltageV,
        CurrentA,
        LocalLegalCurrency,
        RfLevelDbm
    }
}
