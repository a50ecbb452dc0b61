namespace AT.Communication.Protocols.Frames
{
    /// <summary>
    /// Values 0 and 1 are set explicitly, so they stay the same if the members are reordered.
    /// </summary>
    public enum FramesExceptionTypes : int
    {
        /// <summary>
        /// Неверная проверка шифрования.
        /// </summary>
        InvalidEncryptionVerification = 0,

        /// <summary>
        /// Нулевой ключ шифрования AES.
        /// </summary>
        NullAesKeyError = 1
    }
}
