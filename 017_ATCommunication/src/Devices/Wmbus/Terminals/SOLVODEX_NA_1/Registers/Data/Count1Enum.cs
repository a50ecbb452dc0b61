/*
 * Names the 32 values that fit in five bits, 0x00 to 0x1F, one per count of parts.
 */
namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data
{
    public enum Count1Enum
    {
        /// <summary>
        /// A value N means division into N+1 parts, e.g. 0x05 gives 6 parts and 0x1F gives 32; 0
        /// leaves the whole undivided.
        /// </summary>
        _0NoDivision = 0x00,
        _1DivisionOn2Parts = 0x01,
        _2DivisionOn3Parts = 0x02,
        _3DivisionOn4Parts = 0x03,
        _4DivisionOn5Parts = 0x04,
        _5DivisionOn6Parts = 0x05,
        _6DivisionOn7Parts = 0x06,
        _7DivisionOn8Parts = 0x07,
        _8DivisionOn9Parts = 0x08,
        _9DivisionOn10Parts = 0x09,
        _10DivisionOn11Parts = 0x0A,
        _11DivisionOn12Parts = 0x0B,
        _12DivisionOn13Parts = 0x0C,
        _13DivisionOn14Parts = 0x0D,
        _14DivisionOn15Parts = 0x0E,
        _15DivisionOn16Parts = 0x0F,
        _16DivisionOn17Parts = 0x10,
        _17DivisionOn18Parts = 0x11,
        _18DivisionOn19Parts = 0x12,
        _19DivisionOn20Parts = 0x13,
        _20DivisionOn21Parts = 0x14,
        _21DivisionOn22Parts = 0x15,
        _22DivisionOn23Parts = 0x16,
        _23DivisionOn24Parts = 0x17,
        _24DivisionOn25Parts = 0x18,
        _25DivisionOn26Parts = 0x19,
        _26DivisionOn27Parts = 0x1A,
        _27DivisionOn28Parts = 0x1B,
        _28DivisionOn29Parts = 0x1C,
        _29DivisionOn30Parts = 0x1D,
        _30DivisionOn31Parts = 0x1E,
        /// <summary>
        /// The last member; values above 0x1F have no name.
        /// </summary>
        _31DivisionOn32Parts = 0x1F
    }
}
