/*
 * Names the 32 values 0x00 to 0x1F; the member for N pairs N AccNr with one SndNr.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum Count23Enum
    {
        /// <summary>
        /// Zero is the one case without AccNr, so it is named OnlySndNr instead of following the
        /// numbered pattern.
        /// </summary>
        OnlySndNr = 0x00,
        _1AccNrAnd1SndNr = 0x01,
        _2AccNrAnd1SndNr = 0x02,
        _3AccNrAnd1SndNr = 0x03,
        _4AccNrAnd1SndNr = 0x04,
        _5AccNrAnd1SndNr = 0x05,
        _6AccNrAnd1SndNr = 0x06,
        _7AccNrAnd1SndNr = 0x07,
        _8AccNrAnd1SndNr = 0x08,
        _9AccNrAnd1SndNr = 0x09,
        _10AccNrAnd1SndNr = 0x0A,
        _11AccNrAnd1SndNr = 0x0B,
        _12AccNrAnd1SndNr = 0x0c,
        _13AccNrAnd1SndNr = 0x0D,
        _14AccNrAnd1SndNr = 0x0E,
        _15AccNrAnd1SndNr = 0x0F,
        _16AccNrAnd1SndNr = 0x10,
        _17AccNrAnd1SndNr = 0x11,
        _18AccNrAnd1SndNr = 0x12,
        _19AccNrAnd1SndNr = 0x13,
        _20AccNrAnd1SndNr = 0x14,
        _21AccNrAnd1SndNr = 0x15,
        _22AccNrAnd1SndNr = 0x16,
        _23AccNrAnd1SndNr = 0x17,
        _24AccNrAnd1SndNr = 0x18,
        _25AccNrAnd1SndNr = 0x19,
        _26AccNrAnd1SndNr = 0x1A,
        _27AccNrAnd1SndNr = 0x1B,
        _28AccNrAnd1SndNr = 0x1C,
        _29AccNrAnd1SndNr = 0x1D,
        _30AccNrAnd1SndNr = 0x1E,
        /// <summary>
        /// Largest value, 31 AccNr plus one SndNr; nothing above 0x1F is named.
        /// </summary>
        _31AccNrAnd1SndNr = 0x1F
    }
}
