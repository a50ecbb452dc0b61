using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 11
    /// </summary>
    public class MemoryVolume11 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 11. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume11; }
        }

        public MemoryVolume11(uint value)
            : base(value) { }
    }
}
