using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 8
    /// </summary>
    public class MemoryVolume8 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 8. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume8; }
        }

        public MemoryVolume8(uint value)
            : base(value) { }
    }
}
