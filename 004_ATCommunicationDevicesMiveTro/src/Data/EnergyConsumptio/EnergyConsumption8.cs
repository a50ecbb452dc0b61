using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Представляет данные для регистра потребления энергии (база 2) архива 8
    /// </summary>
    public class EnergyConsumption8 : EnergyConsumptionBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This binds archive slot 8. The EnergyConsumptionDate array goes to
            // EnergyConsumptionBase unchanged.
            get { return Register.EnergyConsumption8; }
        }


        public EnergyConsumption8(EnergyConsumptionDate[] values)
            : base(values) { }
    }
}
