using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Представляет данные для регистра потребления энергии (база 2) архива 7
    /// </summary>
    public class EnergyConsumption7 : EnergyConsumptionBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This binds archive slot 7. The EnergyConsumptionDate array goes to
            // EnergyConsumptionBase unchanged.
            get { return Register.EnergyConsumption7; }
        }


        public EnergyConsumption7(EnergyConsumptionDate[] values)
            : base(values) { }
    }
}
