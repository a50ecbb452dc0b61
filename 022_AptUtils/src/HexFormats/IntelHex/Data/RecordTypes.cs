/*
 * Intel HEX record type byte codes 0x00 through 0x05, covering end of file, extended segment
 * addresses and start execution addresses.
 */
namespace Apt.Utils.HexFormats.IntelHex.Data
{
    public enum RecordTypes : byte
    {
        Address16b = 0x00,
        EndOfFile = 0x01,
        ExtendedSegmentAddress20b = 0x02,
        StartExecutionAddress20b = 0x03,
        ExtendedSegmentAddress32b = 0x04,
        StartExecutionAddress32b = 0x05,
    }
}
