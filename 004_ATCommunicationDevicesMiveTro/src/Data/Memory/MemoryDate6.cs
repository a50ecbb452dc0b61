/*
 * Ties archive 6's date register tag to the shared date storage and decoding in MemoryDateBase.
 */
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра значения архива 6
    /// </summary>
    public class MemoryDate6 : MemoryDateBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            get { return Register.MemoryDate6; }
        }

        /// <summary>
        /// All three values go unchanged to MemoryDateBase; nothing is checked here.
        /// </summary>
        public MemoryDate6(DateTime value, bool isSummerTime, byte aeg)
            : base(value, isSummerTime, aeg) { }
    }
}
