using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 3
    /// </summary>
    public class MemoryVolume3 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 3. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume3; }
        }

        public MemoryVolume3(uint value)
            : base(value) { }
    }
}
