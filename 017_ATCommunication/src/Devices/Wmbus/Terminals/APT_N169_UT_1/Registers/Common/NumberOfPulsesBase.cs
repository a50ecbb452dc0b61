using System;
using AT.Communication.Protocols.Wmbus.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1.Registers.Common
{
    /// <summary>
    /// Base class for writable 32-bit pulse-count registers.
    /// </summary>
    public abstract class NumberOfPulsesBase : WmbusRegisterInt32
    {
        #region Overrides of RegisterBase
        /// <summary>
        /// A fresh Parameter is always created, so no encoding state from an earlier value carries
        /// over.
        /// </summary>
        internal override bool AlwaysCreateNewParameter
        {
            get { return true; }
        }

        /// <summary>
        /// Является ли регистр только для чтения
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Можно ли сохранять значение регистра в конфигурацию
        /// </summary>
        public override bool CanBeSaved
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли прочитать данные регистра с устройства
        /// </summary>
        public override bool CanBeRead
        {
            get { return true; }
        }

        /// <summary>
        /// Можно ли сбросить значение в register
        /// </summary>
        public override bool CanBeReset
        {
            get { return false; }
        }
        #endregion

        public override Int32 OnDecode(Parameter parameter)
        {
            // This cast assumes DataValue arrives as a boxed Int32; any other boxed type throws
            // InvalidCastException.
            return (Int32)parameter.DataValue;
        }

        protected override byte[] OnEncode(Int32 value)
        {
            this.Parameter.Encode(value);

            return this.Parameter.Data;
        }
    }
}
