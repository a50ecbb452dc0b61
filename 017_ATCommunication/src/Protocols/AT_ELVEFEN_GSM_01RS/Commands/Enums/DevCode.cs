namespace AT.Communication.Protocols.AT_ELVEFEN_GSM_01RS.Commands.Enums
{
    /// <summary>
    /// # ELF 1
    //# М3  2
    //# MBUS1  3
    //#601  4
    //#66   5
    //#III  6
    //#WR  7
    //#UH50  8
    //# 602  9/
    /// </summary>
    public enum DevCode : byte
    {
        /// <summary>
        /// ELF
        /// </summary>
        Elf = 0x01,

        /// <summary>
        /// М3
        /// </summary>
        LqmIii = 0x02,

        /// <summary>
        /// MBUS1
        /// </summary>
        MbusConverter = 0x03,

        /// <summary>
        /// 601
        /// </summary>
        Multical601 = 0x04,

        /// <summary>
        /// МетаКОМ66
        /// </summary>
        Multical66C = 0x05,

        /// <summary>
        /// Multical III
        /// </summary>
        MulticalIii = 0x06,

        /// <summary>
        /// WR5
        /// </summary>
        LandysGyr2Wr5 = 0x07,

        /// <summary>
        /// IHX50
        /// </summary>
        LandysGyrUh50 = 0x08,

        /// <summary>
        /// Multical 602
        /// </summary>
        Multical602 = 0x09
    }
}
