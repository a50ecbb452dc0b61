/*
 * Response codes are all odd, so none equals an even RequestTypes value.
 */
namespace AT.Communication.Protocols.APT_WMBUS_NA_1_PROG.Commands
{
    public enum ResponseTypes : byte
    {
        UfrmAck = 0xAF,

        UfrmNack = 0x05,

        UfrmNoErrors = 0x07,

        UfrmDataError = 0x0D,

        UfrmExecError = 0x0F,

        UfrmData = 0xAD
    }
}
