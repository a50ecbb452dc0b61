/*
 * Represents one of sixteen saved monthly volume registers, numbered 112 to 127, where the
 * register number itself sets NumberOfMonths for the base. The base receives the device date-time
 * provider. The pulse type comes from the shared watermeter register's decoded value, which must
 * exist first or AtValueFromRegisterIsNeededException is thrown. Decoded and Encoded are raised
 * after each base call.
 */
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Converters;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Communication.Registers.Converters;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers
{
    public class VolumeSavedMonth : VolumeSavedMonthBase, IDependentRegister
    {
		private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        private readonly byte _registerCode;

        public override Units Unit { get { return _unit; } }
        private AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_19.Registers.Data.Watermeter WatermeterValue
        {
            get
            {
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }

                return _watermeter.Value;
            }
        }
        public override AT.Communication.Registers.IRegister[] IsDependentOn => new IRegister[] { _watermeter };
        protected override AT.Enums.WaterMeterPulseTypes PulseType => (WaterMeterPulseTypes)WatermeterValue.PulseType;
        


		public event System.EventHandler Encoded;
		public event System.EventHandler Decoded;

		public override bool Decode(byte[] data, bool isRead)
		{
			var result = base.Decode(data, isRead);

			if (Decoded != null)
			{
				Decoded(this, System.EventArgs.Empty);
			}

			return result;
		}

		/// <summary>
		/// Encoded fires after the base encode of the ReadData array, whatever the base returns.
		/// </summary>
		public override bool Encode(ReadData[] value) 
		{
			var result = base.Encode(value);

			if (Encoded != null)
			{
				Encoded(this, System.EventArgs.Empty);
			}

			return result;
		}



        /// <summary>
        /// The range check runs before the null check, so a bad code is rejected with a plain
        /// System.Exception even when watermeter is also null.
        /// </summary>
        internal VolumeSavedMonth(byte registerCode, Communication.Devices.Wmbus.Terminals.Models.IDateTimeProvider deviceDateTimeProvider, Watermeter watermeter, Units unit) : 
			base(deviceDateTimeProvider)
        {
			if (registerCode < 112 || registerCode > 127) throw new System.Exception("Invalid register");
            if(watermeter == null) throw new System.ArgumentNullException("watermeter");

            _registerCode = registerCode;
            _watermeter = watermeter;
            _unit = unit;
			_dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(watermeter);
        }


		/// <summary>
		/// Maps the register code onto a month count starting at one: 112 gives 112 - 112 + 1 = 1,
		/// 120 gives 9 and 127 gives 16.
		/// </summary>
		protected override int NumberOfMonths
		{
			get { return _registerCode - 112 + 1; }
		}

        public override byte Number
        {
	        get { return _registerCode; }
        }
    }
}
