/*
 * Base for generic registers whose values depend on a single watermeter register. It exposes that
 * register's decimal places and reports it as the only dependency. Every accessor goes through
 * WatermeterValue, which throws AtValueFromRegisterIsNeededException until the watermeter register
 * has a value.
 */
using System;
using System.ComponentModel;
using AT.Communication.Exceptions;
using AT.Communication.Registers;
using AT.Models;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Common
{
    public abstract class WmbusRegisterWatermeterDependent<T> : RegisterDependent<T>
    {
        public int DecimalPlaces { get { return WatermeterValue.DecimalPlaces; } }
        public int DecimalPlacesDm3 { get { return WatermeterValue.DecimalPlacesDm3; } }

        /// <summary>
        /// Casts the first entry of Notifiers; if that entry is not a Watermeter register, the cast
        /// throws InvalidCastException.
        /// </summary>
        protected Watermeter WatermeterRegister { get { return (Watermeter)Notifiers[0]; } }
        protected AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data.Watermeter WatermeterValue 
        { 
            get 
            {
                var watermeterRegister = WatermeterRegister;
                if (watermeterRegister.Value == null)
                {
                    throw new AtValueFromRegisterIsNeededException(watermeterRegister.Number);
                }
                return watermeterRegister.Value; 
            } 
        }

        protected WmbusRegisterWatermeterDependent(Watermeter watermeter)
            : base(watermeter)
        {
        }

        /// <summary>
        /// This null check runs only after the base constructor has already received the
        /// watermeter.
        /// </summary>
        protected WmbusRegisterWatermeterDependent(Watermeter watermeter, INotifyPropertyChanged other)
            : base(watermeter, other)
        {
            if (watermeter == null) { throw new ArgumentNullException("watermeter"); }
        }

        public override IRegister[] IsDependentOn { get { return new IRegister[] { WatermeterRegister }; } }
    }
}
