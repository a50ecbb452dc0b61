using AT.Communication.Devices.MiveTro.Registers.Enums;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Представляет данные для регистра потребления энергии (база 2) архива 3
    /// </summary>
    public class EnergyConsumption3 : EnergyConsumptionBase
    {
        /// <inheritdoc/>
        public override Register Register
        {
            // This binds archive slot 3. The EnergyConsumptionDate array goes to
            // EnergyConsumptionBase unchanged.
            get { return Register.EnergyConsumption3; }
        }


        public EnergyConsumption3(EnergyConsumptionDate[] values)
            : base(values) { }
    }
}
