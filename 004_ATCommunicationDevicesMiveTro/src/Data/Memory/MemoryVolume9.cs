using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 9
    /// </summary>
    public class MemoryVolume9 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 9. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume9; }
        }

        public MemoryVolume9(uint value)
            : base(value) { }
    }
}
