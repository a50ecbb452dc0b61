using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 7
    /// </summary>
    public class MemoryVolume7 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 7. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume7; }
        }

        public MemoryVolume7(uint value)
            : base(value) { }
    }
}
