using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 1
    /// </summary>
    public class MemoryVolume1 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 1. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume1; }
        }

        public MemoryVolume1(uint value)
            : base(value) { }
    }
}
