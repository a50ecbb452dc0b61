/*
 * Heat meter read errors as sbyte codes from -1 down to -41, each one lower than the last with no
 * gaps. The first seven concern the frame as a whole, from no data received to an invalid response
 * code.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.HeatMeters
{
    public enum HeatMeterReadErrors : sbyte
    {
        NoDataReceivedError = -1,
        InconsistentDataLengthError = -2,
        InconsistentStartOrLengthFieldError = -3,
        AmountOfDataNotMatchLengthFieldError = -4,
        MissedStopFieldError = -5,
        ChecksumError = -6,
        InvalidResponseCodeError = -7,
        /// <summary>
        /// Codes -8 to -39 each name one decoded field, such as the date, energy, volume registers,
        /// inputs and their counters.
        /// </summary>
        DateError = -8,
        EnergyError = -9,
        VolumeError = -10,
        FlowTempError = -11,
        ReturnTempError = -12,
        CiFieldError = -13,
        FlowError = -14,
        PowerError = -15,
        VolumeReg1Error = -16,
        VolumeReg2Error = -17,
        VolumeReg3Error = -18,
        VolumeReg4Error = -19,
        GeneralDifOrVifError = -20,
        SerialNumberError = -21,
        ProgVersionError = -22,
        TimeError = -23,
        WorkTimeError = -24,
        InfoCodeError = -25,
        CccCodeError = -26,
        CustomerNumberError = -27,
        MaxMonthlyFlowDateError = -28,
        MaxMonthlyFlowError = -29,
        MaxMonthlyPowerDateError = -30,
        MaxMonthlyPowerError = -31,
        NumberOfInput1Error = -32,
        NumberOfInput2Error = -33,
        NumberOfInput3Error = -34,
        NumberOfInput4Error = -35,
        CounterOfInput1Error = -36,
        CounterOfInput2Error = -37,
        CounterOfInput3Error = -38,
        CounterOfInput4Error = -39,
        /// <summary>
        /// The last two, -40 and -41, name serial framing and parity errors; sbyte itself reaches
        /// down to -128.
        /// </summary>
        OccursFramingError = -40,
        OccursParityError = -41,
    }
}
