using System;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    /// <summary>
    /// IM4 устройство учета на Web-маршруте.
    /// </summary>
    public class RouteDevice
    {
        /// <summary>
        /// Gets the measurement point.
        /// </summary>
        public MeasurementPoint MeasurementPoint { get; }

        /// <summary>
        /// ИД устройства учета на маршруте.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        public int DeviceType { get; }

        /// <summary>
        /// Gets the radio number.
        /// </summary>
        public uint RadioNumber { get; }

        /// <summary>
        /// Get aes key.
        /// </summary>
        public byte[] AesKey { get; }

        /// <summary>
        /// The route device.
        /// </summary>
        /// <param name="id">Id устройства учета на обходном маршруте.</param>
        /// <param name="measurementPoint">Объект <see cref="MeasurementPoint"/>, габлица Points.</param>
        /// <param name="deviceType">ИД типа устройства учета.</param>
        /// <param name="radioNumber">Серийный номер устройства учета.</param>
        /// <param name="aesKey">Ключ аутентификации AES.</param>
        /// <exception cref="ArgumentNullException">Отсутствуют данные.</exception>
        public RouteDevice(Guid id, MeasurementPoint measurementPoint, int deviceType, uint radioNumber, byte[] aesKey)
        {
            this.Id = id;
            // Only measurementPoint is required. The other arguments are stored unchecked, so
            // AesKey may be null.
            this.MeasurementPoint = measurementPoint ?? throw new ArgumentNullException(nameof(measurementPoint));
            this.DeviceType = deviceType;
            this.RadioNumber = radioNumber;
            // The array reference itself is kept, so later changes to the caller's array show
            // through AesKey.
            this.AesKey = aesKey;
        }

        /// <summary>
        /// Компарер.
        /// </summary>
        /// <param name="routeDevice">.<see cref="RouteDevice"/>.</param>
        /// <returns>Сравнение <see cref="bool"/>.</returns>
        public bool Equals(RouteDevice routeDevice)
        {
            // Equality uses only the device type and radio number. Id, MeasurementPoint and AesKey
            // are ignored, so the same meter on two measurement points counts as equal. A null
            // argument throws NullReferenceException.
            var sameType = routeDevice.DeviceType.Equals(this.DeviceType);
            var sameRadioNumber = routeDevice.RadioNumber.Equals(this.RadioNumber);

            // The hash uses the same two fields, so equal devices hash alike. It ORs the radio
            // number with the type shifted left 24 bits: type 1, number 5 gives 0x01000005.
            // Numbers at or above 2^24 overlap the type bits, so such hashes may collide.
            return sameType && sameRadioNumber;
        }

        /// <summary>
        /// Компарер.
        /// </summary>
        /// <param name="obj">Сравнимый объект <see cref="object"/>.</param>
        /// <returns>Результат сравнения.</returns>
        public override bool Equals(object obj) => obj is RouteDevice asRouteDevice && this.Equals(asRouteDevice);

        /// <summary>
        /// Хэш код.
        /// </summary>
        /// <returns>Результат.</returns>
        public override int GetHashCode() => this.RadioNumber.GetHashCode() | (this.DeviceType.GetHashCode() << 24);

        /// <summary>
        /// Возвращает строковое представление.
        /// </summary>
        /// <returns>Строковое представление.</returns>
        public override string ToString() => $"Device Type {this.DeviceType} number {this.RadioNumber}";
    }
}
