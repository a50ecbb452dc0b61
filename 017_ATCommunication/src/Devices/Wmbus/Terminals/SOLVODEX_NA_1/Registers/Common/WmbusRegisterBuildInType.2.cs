/*
 * Base for registers holding a numeric struct value, with MinValue and MaxValue bounds that
 * subclasses set.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Registers;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterBuildInType<T> :
        WmbusRegister<T>, IRegisterBuildInType<T>
        where T : struct, IComparable, IFormattable
    {
        #region IRegisterBuildInType<T> Members

        public abstract T MinValue { get; }

        public abstract T MaxValue { get; }

        #endregion

        /// <summary>
        /// Every encode passes through this bounds check, so overriding MinValue or MaxValue
        /// narrows what can be written.
        /// </summary>
        protected override void ValidateOnEncode(T value)
        {
            ValidationUtils.ThrowIfIsOutOfRange(this.MinValue, this.MaxValue, value);
        }
    }
}
