/*
 * Identifies a device by its M field, serial number bytes and device type, and compares values
 * through one packed long key computed lazily.
 */
using System;
using System.Linq;
using AT.Communication.Protocols.Wmbus.Data;
using Apt.Utils.Conversion;

namespace AT.Communication.Protocols.APT_VERTI_1.Structs
{
    public struct AFields
    {
        private readonly Lazy<long> _compareValue;
        private readonly byte[] _aFieldSerialNumber;

        #region Constructors

        internal AFields(string mField, byte[] aFieldSerialNumber, byte aFieldDeviceType)
        {
            MField = mField;
            AFieldDeviceType = aFieldDeviceType;
            _aFieldSerialNumber = aFieldSerialNumber;
            // Key layout: the MField.GetCode value shifted to bit 48, up to the first four serial
            // bytes as an int shifted to bit 16, and the device type added in the low byte; a null
            // serial contributes 0.
            _compareValue = new Lazy<long>(() => ((long)Wmbus.Data.MField.GetCode(mField) << 48) + ((long)(((aFieldSerialNumber != null) ? aFieldSerialNumber.ToInt32(0, Math.Min(aFieldSerialNumber.Length, 4), false) : 0)) << 16) + aFieldDeviceType);
        }

        internal AFields(long hashCode)
        {
            MField = Wmbus.Data.MField.Decode((ushort)(hashCode >> 48));
            AFieldDeviceType = (byte)hashCode;
            // Reverses the packing: bits 48 and up give the M field, the low byte gives the device
            // type, and bits 16 to 47 give the serial bytes, while the key itself is kept as the
            // compare value.
            _aFieldSerialNumber = ((int)(hashCode >> 16)).GetBytes(false);
            _compareValue = new Lazy<long>(() => hashCode);
        }

        #endregion

        #region Properties

        public string MField { get; }
        public byte AFieldDeviceType { get; }
        /// <summary>
        /// Returns a copy, so callers cannot change the stored bytes; null stays null.
        /// </summary>
        public byte[] AFieldSerialNumber => _aFieldSerialNumber?.ToArray();

        #endregion

        #region Methods

        internal bool Equals(AFields aFields)
        {
            return aFields._compareValue.Value == _compareValue.Value;
        }

        internal long GetHashCode()
        {
            // A default struct has no Lazy, so the hash falls back to 0.
            return _compareValue?.Value ?? 0;
        }

        #endregion
    }
}
