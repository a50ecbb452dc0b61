using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 16
    /// </summary>
    public class MemoryVolume16 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 16. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume16; }
        }

        public MemoryVolume16(uint value)
            : base(value) { }
    }
}
