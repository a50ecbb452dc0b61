using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 12
    /// </summary>
    public class MemoryVolume12 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 12. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume12; }
        }

        public MemoryVolume12(uint value)
            : base(value) { }
    }
}
