using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 5
    /// </summary>
    public class MemoryVolume5 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 5. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume5; }
        }

        public MemoryVolume5(uint value)
            : base(value) { }
    }
}
