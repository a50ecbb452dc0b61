using AT.Models.Devices;
using Torroza.Terminals.Remote.Im4Models.Enums;

namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    /// <summary>
    /// Metering point of a route. Its readings are decoded from frames that share its radio number
    /// and device type.
    /// </summary>
    public interface IMeasurementPoint : IWmbusDevice
    {
        /// <summary>
        /// Имя 
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Измеряемое значение
        /// </summary>
        MeasuredValue MeasuredValue { get; set; }

        /// <summary>
        /// Номер прибора в точке
        /// </summary>
        string MeterNumber { get; set; }

        /// <summary>
        /// Адрес прибора учета 
        /// </summary>
        IAddressNode AddressNode { get; set; }

        /// <summary>
        /// Расположение мервичника
        /// </summary>
        LocationTypes Location { get; set; }

        /// <summary>
        /// Главный прибор
        /// </summary>
        bool MainMeter { get; set; }

        /// <summary>
        /// Вычитаемый прибор
        /// </summary>
        IMeasurementPoint MainMeasurementPoint { get; set; }

        string Comments { get; set; }

        /// <summary>
        /// Latitude and Longitude are null when the source point has no GPS coordinate.
        /// </summary>
        decimal? Latitude { get; set; }

        decimal? Longitude { get; set; }
    }

}
