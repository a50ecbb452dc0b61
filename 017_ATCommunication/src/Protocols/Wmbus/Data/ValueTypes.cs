/*
 * Names the physical quantity or descriptive field that a record carries, as int values numbered
 * from 0 in declaration order. Its members follow the quantity groups of VIF_CODES, one member per
 * group instead of one per scale, so a value of this type does not hold a scale or unit; those
 * come from elsewhere, such as a Units value.
 */
using System;

namespace AT.Communication.Protocols.Wmbus.Data
{
    public enum ValueTypes
    {
        /// <summary>
        /// Unknown is 0, the default of any unset field of this type.
        /// </summary>
        Unknown,

        Energy,

        Volume,

        Mass,

        Power,

        VolumeFlow,

        MassFlow,

        Temp,

        Pressure,

        Datetime,

        Voltage,

        Current,

        RelativeHumidity,

        Frequency,

        OnTime,

        OperatingTime,

        /// <summary>
        /// Flow, return and external temperatures each get their own member, apart from the general
        /// Temp, and TempDifference is kept separate as well.
        /// </summary>
        FlowTemp,

        ReturnTemp,

        TempDifference,

        ExternalTemp,

        Hca,

        AvgDuration,

        ActDuration,

        FabricationNo,

        EnhIdentification,

        BusAddress,

        /// <summary>
        /// From here to the end, every member names a quantity that VIF_CODES places in its
        /// extension tables behind 0xFB or 0xFD.
        /// </summary>
        ReactiveEnergy,

        ApparentEnergy,

        ReactivePower,

        PhaseUtoU,

        PhaseUtoI,

        ApparentPower,

        ColdWarmTempLimit,

        CumMaxOfActivePower,

        Credit,

        Debit,

        DeviceType,

        ModelVersion,

        HardwareVersionNumber,

        HardwareMertologyFrimwareVersionNumber,

        OtherSoftwareVersionNumber,

        CustomerLocation,

        Customer,

        AccessCodeUser,

        AccessCodeOperator,

        AccessCodeSystemOperator,

        AccessCodeDeveloper,

        Password,

        ErrorFlagsBinary,

        ErrorMask,

        SecurityKey,

        DigitalOutput,

        DigitalInput,

        BaudRate,

        ResponseDelayTime,

        SizeOfStorageBlock,

        StorageInterval,

        TimePoint,

        DurationSinceLastReadout,

        StartDateTimeOfTariff,

        DurationOfTariff,

        PeriodOfTariff,

        PeriodOfNominalDataTransmission,

        ResetCounter,

        CumulationCounter,

        ConstrolSignal,

        DayOfWeek,

        WeekNumber,

        TimePointOfDayChange,

        StateOfParameterActivation,

        SpecialSuplierInformation,

        DurationSinceLastCumulation,

        OperationTimeBatttery,

        DateAndTimeOfBatteryChange,

        DaylightSavings,

        ListeningWindowManagement,

        RemainingBatteryLifeTime,

        NumberOfTimesTheMeterWasStopped,

        UniqueMessageIdentification,

        Manufacturer,

        ParameterSetIdentification,

        Retry,

        RemoteControl,

        FirstStorageNumber,

        LastStorageNumber,

        OperatorSpecificData,

        DataContainerOfWirelessMBus,

        DataContainerManufacturerSpecific,

        /// <summary>
        /// RfLevel is the last member; adding after it keeps earlier values, but inserting anywhere
        /// else renumbers all that follow.
        /// </summary>
        RfLevel
    }
}
