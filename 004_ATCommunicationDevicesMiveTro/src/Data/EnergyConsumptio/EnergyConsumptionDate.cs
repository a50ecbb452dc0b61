using System;

namespace AT.Communication.Devices.MiveTro.Data.EnergyConsumptio
{
    /// <summary>
    /// Информация о энергопотреблении за период.
    /// </summary>
    public class EnergyConsumptionDate
    {

        /// <summary>
        /// Месяц.
        /// </summary>
        public SByte Month { get; private set; }
        /// <summary>
        /// Год.
        /// </summary>
        public UInt16 Year { get; private set; }
        /// <summary>
        /// Средняя темп.
        /// </summary>
        public SByte AverageTemperature { get; private set; }
        /// <summary>
        /// Потреблённая энергия.
        /// </summary>
        public UInt32 AbsoluteEnergyConsumption { get; private set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="month">Месяц.</param>
        /// <param name="year">Год.</param>
        /// <param name="absoluteEnergyConsumption">Потреблённая энергия.</param>
        /// <param name="averageTemperature">Средняя темп.</param>
        internal EnergyConsumptionDate(SByte month, UInt16 year, SByte averageTemperature, UInt32 absoluteEnergyConsumption)
        {
            // There are no range checks, so a month outside 1 to 12 or a year before 2000 is
            // stored as decoded. The internal constructor limits creation to this assembly.
            Month = month;
            Year = year;
            AverageTemperature = averageTemperature;
            AbsoluteEnergyConsumption = absoluteEnergyConsumption;

        }

        public override string ToString()
        {
            // Year is printed before Month, although the constructor takes the month first.
            return string.Format("EnergyConsumptionDate: [Year:{0} | Month:{1} | AverageTemperature:{2} | AbsoluteEnergyConsumption:{3}]",
                                 Year, Month,  AverageTemperature, AbsoluteEnergyConsumption);
        }
    }
}
