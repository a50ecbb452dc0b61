using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Представляет данные для регистра потребления энергии (база 2) архива 10
    /// </summary>
    public class EnergyConsumption10 : EnergyConsumptionBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This binds archive slot 10. The EnergyConsumptionDate array goes to
            // EnergyConsumptionBase unchanged.
            get { return Register.EnergyConsumption10; }
        }


        public EnergyConsumption10(EnergyConsumptionDate[] values)
            : base(values) { }
    }
}
