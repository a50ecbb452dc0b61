using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 4
    /// </summary>
    public class MemoryVolume4 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 4. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume4; }
        }

        public MemoryVolume4(uint value)
            : base(value) { }
    }
}
