using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 15
    /// </summary>
    public class MemoryVolume15 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 15. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume15; }
        }

        public MemoryVolume15(uint value)
            : base(value) { }
    }
}
