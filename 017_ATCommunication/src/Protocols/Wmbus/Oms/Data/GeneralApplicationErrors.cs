/*
 * Names general application error codes as int values, with gaps in the numbering.
 */
namespace AT.Communication.Protocols.Wmbus.Oms.Data
{
    public enum GeneralApplicationErrors
    {
        UnspecifiedError,
        CiFieldError,
        BufferOverflow,
        RecordOverflow,
        RecordError,
        DifesOverflow,
        VifesOverflow,
        /// <summary>
        /// Values 7 and 10 to 16 have no member, so CreditOverflow is 9 and NoFunction starts at
        /// 17.
        /// </summary>
        ApplicationBusy = 8,
        CreditOverflow,
        NoFunction = 17,
        DataError,
        RoutingRelayingError,
        AccessViolation,
        ParameterError,
        SizeError,
        WrongEncryptionKey = 32,
        WrongEncryptionMethod,
        DynamicApplicationError = 240
    }
}
