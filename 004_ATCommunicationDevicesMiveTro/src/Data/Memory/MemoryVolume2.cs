using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 2
    /// </summary>
    public class MemoryVolume2 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 2. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume2; }
        }

        public MemoryVolume2(uint value)
            : base(value) { }
    }
}
