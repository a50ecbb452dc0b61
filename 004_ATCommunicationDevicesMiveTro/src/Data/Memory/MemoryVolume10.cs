using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 10
    /// </summary>
    public class MemoryVolume10 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 10. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume10; }
        }

        public MemoryVolume10(uint value)
            : base(value) { }
    }
}
