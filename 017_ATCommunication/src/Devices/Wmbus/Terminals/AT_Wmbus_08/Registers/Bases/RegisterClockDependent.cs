/*
 * Base for registers whose decoding needs the device clock. The clock is handed to the base as its
 * notifier, reported as the only dependency, and read through ClockValue.
 */
using System;
using System.ComponentModel;
using AT.Communication.Exceptions;
using AT.Communication.Registers;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_08.Registers.Bases
{
	public abstract class RegisterClockDependent<T> : RegisterDependent<T>
	{
		protected Clock Clock
		{
			get { return (Clock)Notifiers[0]; }
		}

		public override IRegister[] IsDependentOn
		{
			get { return new IRegister[] { Clock }; }
		}

		protected DateTime ClockValue
		{
			get
			{
				// Throws with the clock's register number when the clock holds no date yet, so the
				// clock needs a value before dependent registers decode.
				var clock = Clock;
				if (!clock.DateAndTime.HasValue)
					throw new AtValueFromRegisterIsNeededException(clock.Number);
				return clock.DateAndTime.Value;
			}
		}

		protected RegisterClockDependent(Clock clock) : base(clock) 
		{ }

		protected RegisterClockDependent(Clock clock, INotifyPropertyChanged notfiyPropertyChanged)
			: base(clock, notfiyPropertyChanged)
		{ }
	}
}
