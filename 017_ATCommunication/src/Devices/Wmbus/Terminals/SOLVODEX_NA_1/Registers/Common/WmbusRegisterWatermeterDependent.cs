/*
 * Base for dependent registers whose first notifier is a Watermeter register. They re-decode or
 * re-encode when that register changes, and they read its decimal places from its decoded value.
 */
using System;
using System.ComponentModel;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common
{
    public abstract class WmbusRegisterWatermeterDependent<T> : WmbusRegisterDependent<T>
    {
        public int DecimalPlaces { get { return this.WatermeterValue.DecimalPlaces; } }

        public int DecimalPlacesDm3 { get { return this.WatermeterValue.DecimalPlacesDm3; } }

        /// <summary>
        /// Index 0 is the watermeter because both constructors pass it first.
        /// </summary>
        protected Watermeter WatermeterRegister { get { return (Watermeter) this.Notifiers[0]; } }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter register's Number while
        /// its Value is null, so callers of DecimalPlaces need the watermeter read first.
        /// </summary>
        protected Data.Watermeter WatermeterValue
        {
            get
            {
                Watermeter watermeter = this.WatermeterRegister;
                if (watermeter.Value == null)
                {
                    throw new AT.Communication.Exceptions.AtValueFromRegisterIsNeededException(watermeter.Number);
                }
                return watermeter.Value;
            }
        }

        #region Constructors Methods

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter)
            : base(watermeter)
        {
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter, INotifyPropertyChanged other)
            : base(watermeter, other)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }
        }

        #endregion Constructors Methods

        public override AT.Communication.Registers.IRegister[] IsDependentOn
        {
            // Declares the watermeter register as the only direct dependency.
            get { return new AT.Communication.Registers.IRegister[] { this.WatermeterRegister }; }
        }
    }
}
