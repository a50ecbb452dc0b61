/*
 * Register addresses in three blocks: 0x4800 to 0x480C, FLASH_ and CLK_ at 0x5050 to 0x50C0, and
 * DM_ plus SWIM_CSR at 0x7F80 to 0x7F9A.
 */
namespace AT.Communication.Protocols.AT_WMBUS_16_PROG.Data
{
    public enum McuRegisters : int
    {
        ROP = 0x4800,

        UBC = 0x4802,

        WDG = 0x4808,

        CNT = 0x4809,

        BOR = 0x480A,

        BL1 = 0x480B,

        BL2 = 0x480C,

        FLASH_CR1 = 0x5050,

        FLASH_CR2 = 0x5051,

        FLASH_PUKR = 0x5052,
        
        FLASH_DUKR = 0x5053,

        FLASH_IAPSR = 0x5054,

        CLK_DIVR = 0x50C0,
        
        /// <summary>
        /// DM_ registers are contiguous from 0x7F90 to 0x7F9A.
        /// </summary>
        DM_BK1RE = 0x7F90,

        DM_BK1RH = 0x7F91,

        DM_BK1RL = 0x7F92,

        DM_BK2RE = 0x7F93,

        DM_BK2RH = 0x7F94,

        DM_BK2RL = 0x7F95,

        DM_CR1 = 0x7F96,

        DM_CR2 = 0x7F97,

        DM_CSR1 = 0x7F98,

        DM_CSR2 = 0x7F99,

        DM_ENFCTR = 0x7F9A,

        /// <summary>
        /// Lowest address in its block, 0x7F80, though listed last.
        /// </summary>
        SWIM_CSR = 0x7F80
    }
}
