using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 14
    /// </summary>
    public class MemoryVolume14 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 14. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume14; }
        }

        public MemoryVolume14(uint value)
            : base(value) { }
    }
}
