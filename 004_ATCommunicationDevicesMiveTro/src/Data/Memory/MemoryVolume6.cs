using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 6
    /// </summary>
    public class MemoryVolume6 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 6. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume6; }
        }

        public MemoryVolume6(uint value)
            : base(value) { }
    }
}
