/*
 * Response frame codes. Ack 0xAF and Data 0xAD sit far above the status codes 0x05–0x0F.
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
