/*
 * Gives each Melmerel/E-ITN 30.6 register its own name but takes the number from
 * E_ITN_30_51.RegisterCodes, so both terminals share one numbering.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.E_ITN_30_6
{
    /// <summary>Register numbers of the Melmerel/E-ITN 30.6 data, the same numbers as E_ITN_30_51.RegisterCodes.</summary>
    public enum MelmerelCommand : byte
    {
        SettlementDate = E_ITN_30_51.RegisterCodes.SettlementDate,
        BearingsPrevYear = E_ITN_30_51.RegisterCodes.BearingsPrevYear,
        SealDamageDate = E_ITN_30_51.RegisterCodes.SealDamageDate,
        /// <summary>
        /// Some names here differ from their source constants: BearingsActualYear, ReadDate and
        /// EvaluationFactor.
        /// </summary>
        BearingsCurrentYear = E_ITN_30_51.RegisterCodes.BearingsActualYear,
        ReadoutDate = E_ITN_30_51.RegisterCodes.ReadDate,
        BearingsActualMonth = E_ITN_30_51.RegisterCodes.BearingsActualMonth,
        BearingsPrevMonth = E_ITN_30_51.RegisterCodes.BearingsPrevMonth,
        AverageTempPrevMonth = E_ITN_30_51.RegisterCodes.AverageTempPrevMonth,
        BearingsHistory = E_ITN_30_51.RegisterCodes.BearingsHistory,
        BearingsPointsFactor = E_ITN_30_51.RegisterCodes.EvaluationFactor,
    }
}
