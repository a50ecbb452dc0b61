using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Представляет данные для регистра потребления энергии (база 2) архива 9
    /// </summary>
    public class EnergyConsumption9 : EnergyConsumptionBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This binds archive slot 9. The EnergyConsumptionDate array goes to
            // EnergyConsumptionBase unchanged.
            get { return Register.EnergyConsumption9; }
        }


        public EnergyConsumption9(EnergyConsumptionDate[] values)
            : base(values) { }
    }
}
