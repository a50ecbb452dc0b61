/*
 * Base for registers whose interpretation needs the value of the Watermeter register. The
 * Watermeter is always first in the notifier array handed to RegisterDependent, which lets
 * WatermeterRegister read Notifiers[0]. The decimal-place properties and WatermeterValue read its
 * current value and throw AtValueFromRegisterIsNeededException while it has none.
 */
using System;
using System.ComponentModel;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Common
{
    public abstract class WmbusRegisterWatermeterDependent<T> : RegisterDependent<T>
    {
        public int DecimalPlaces { get { return WatermeterValue.DecimalPlaces; } }
        public int DecimalPlacesDm3 { get { return WatermeterValue.DecimalPlacesDm3; } }

        protected Watermeter WatermeterRegister { get { return (Watermeter)Notifiers[0]; } }
        protected Data.Watermeter WatermeterValue
        {
            get
            {
                var watermeter = WatermeterRegister;
                if (watermeter.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(watermeter.Number);
                }

                return watermeter.Value;
            }
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter)
            : base(new INotifyPropertyChanged[] { watermeter })
        {
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter, INotifyPropertyChanged other)
            : base(new INotifyPropertyChanged[] { watermeter, other })
        {
            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }
        }

        /// <summary>
        /// Only the Watermeter is reported as a dependency, even when a second notifier was given.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get { return new IRegister[] { WatermeterRegister }; }
        }
    }
}
