namespace ATCompactLib.Serial
{
    /// <summary>
    /// Stałe do operacji softarowych
    /// </summary>
    public enum APIConstants : uint
    {
        /// <summary>
        /// Zdefiniowana kompatybilność z systemem 32 bitowym.
        /// Z wyniku dla przypadku 64 bitów, usunięto cyfry o wartościach wychodzących poza zakres int
        /// </summary>
        WAIT_OBJECT_0 = 0,
        /// <summary>
        /// WAIT_ABANDONED and its _0 alias share 0x80. WAIT_FAILED and INFINITE share 0xffffffff,
        /// which needs the uint base.
        /// </summary>
        WAIT_ABANDONED = 0x80,
        WAIT_ABANDONED_0 = 0x80,
        WAIT_FAILED = 0xffffffff,
        INFINITE = 0xffffffff,
    }
}
