/*
 * Identifies a terminal device by its address field, manufacturer field and hardware version, so
 * devices can be compared or used as hash keys. The first four address bytes are read once at
 * construction; equality compares them, the manufacturer string and the hardware byte, while the
 * hash uses only those bytes, so equal keys always hash alike.
 */
namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    using System;
    using AT.Communication.Devices.Wmbus;

    /// <summary>
    ///     Комбинированный ключ устройства.
    /// </summary>
    public class DeviceKey : IEquatable<DeviceKey>
    {
        /// <summary>
        /// Holds the first four bytes of AField as one number, so any bytes beyond the fourth take
        /// no part in equality or hashing.
        /// </summary>
        private readonly UInt32 _aField;

        /// <param name="device">Устройство, ключ</param>
        public DeviceKey(TerminalDeviceBase device)
            : this(device.AField, device.ManufacturerCode, device.Hw)
        {
        }

        public DeviceKey(byte[] aField, string mField, byte hw)
        {
            Hw = hw;
            MField = mField;
            AField = aField;

            // Fails if aField is null or shorter than four bytes.
            _aField = BitConverter.ToUInt32(aField, 0);
        }

        /// <summary>
        /// Адресный поле устройства
        /// </summary>
        public byte[] AField { get; private set; }

        /// <summary>
        /// Поле производителя
        /// </summary>
        public string MField { get; private set; }

        /// <summary>
        /// Аппаратная версия
        /// </summary>
        public byte Hw { get; private set; }

        #region Реализация IEquatable<DeviceKey> и сопутствующих интерфейсов

        public override Boolean Equals(Object obj)
        {
            // Any argument that is not a DeviceKey, including null, compares unequal.
            return obj is DeviceKey ? Equals(obj as DeviceKey) : false;
        }

        public override Int32 GetHashCode()
        {
            // The cast wraps rather than throws in the default unchecked context, so 0xFFFFFFFF
            // gives -1.
            return (Int32)this._aField;
        }

        #endregion

        #region Реализация IEquatable<DeviceKey>

        public Boolean Equals(DeviceKey other)
        {
            if (other == null)
            {
                return false;
            }

            if (_aField != other._aField)
            {
                return false;
            }

            // Case-sensitive ordinal comparison, in which two null fields count as equal.
            if (MField != other.MField)
            {
                return false;
            }

            if (Hw != other.Hw)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
