/*
 * Ties archive 4's date register tag to the shared date storage and decoding in MemoryDateBase.
 */
using AT.Communication.Devices.MiveTro.Registers.Enums;
using System;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра значения архива 4
    /// </summary>
    public class MemoryDate4 : MemoryDateBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            get { return Register.MemoryDate4; }
        }

        /// <summary>
        /// All three values go unchanged to MemoryDateBase; nothing is checked here.
        /// </summary>
        public MemoryDate4(DateTime value, bool isSummerTime, byte aeg)
            : base(value, isSummerTime, aeg) { }
    }
}
