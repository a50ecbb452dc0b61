using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.Memory
{
    /// <summary>
    /// Представляет данные для регистра объема ХВС архива 13
    /// </summary>
    public class MemoryVolume13 : MemoryVolumeBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This selects the volume register of archive slot 13. The encoding is in
            // MemoryVolumeBase.
            get { return Register.MemoryVolume13; }
        }

        public MemoryVolume13(uint value)
            : base(value) { }
    }
}
