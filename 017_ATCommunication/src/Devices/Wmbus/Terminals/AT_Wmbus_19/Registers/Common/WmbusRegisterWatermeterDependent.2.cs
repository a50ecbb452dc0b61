/*
 * Gives generic registers one shared way to reach the watermeter register they depend on and its
 * decoded settings. The watermeter is passed to the RegisterDependent base and read back later as
 * the first entry of Notifiers. Its decoded value supplies the decimal places, and the register
 * itself makes up the dependency list.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Thresholds;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Common
{
    public abstract class WmbusRegisterWatermeterDependent<T>:RegisterDependent<T>
    {
        /// <summary>
        /// For the only supported pulse type, PULSE_100_L_PER_IMP, these are 1 and -2; any other
        /// pulse type throws inside the data class.
        /// </summary>
        public int DecimalPlaces => WatermeterValue.DecimalPlaces;
        public int DecimalPlacesDm3 => WatermeterValue.DecimalPlacesDm3;
        /// <summary>
        /// Casts the first notifier, so the watermeter has to stay first in Notifiers; any other
        /// type there throws InvalidCastException.
        /// </summary>
        protected Watermeter WatermeterRegister => (Watermeter)Notifiers[0];

        protected Data.Watermeter WatermeterValue
        {
            get
            {
                // Until the watermeter register has a value, this throws
                // AtValueFromRegisterIsNeededException naming that register's number.
                Watermeter watermeter = WatermeterRegister;
                if (watermeter.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(watermeter.Number);
                }

                return watermeter.Value;
            }
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter) : base(watermeter)
        {
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter, INotifyPropertyChanged other) : base(watermeter, other)
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException(nameof(watermeter));
            }
        }

        public override IRegister[] IsDependentOn
        {
            get
            {
                // A new one-element array is built on every call.
                return new IRegister[]
                {
                    WatermeterRegister
                };
            }
        }
    }
}
