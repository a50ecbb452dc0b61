/*
 * Represents one of sixteen saved-month volume registers, numbered 112 to 127, for the AT_Wmbus_17
 * terminal. The register number chosen at construction also sets how many months the base class
 * works with. The pulse type comes from the watermeter register, which must hold a value before it
 * is read. Decode and Encode call the base first and then raise Decoded or Encoded.
 */
using System;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Exceptions;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Parameters;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    /// <summary>
    /// Önleolvasás impulzusszáma.
    /// </summary>
    public class VolumeSavedMonth : VolumeSavedMonthBase, IDependentRegister
    {
        private readonly RegisterDependncyResolver _dependncyResolver;
        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        /// <summary>
        /// The register number given to the constructor; it serves as both Number and the source of
        /// NumberOfMonths.
        /// </summary>
        private readonly byte _registerCode;

        public override Units Unit
        {
            get { return _unit; }
        }

        /// <summary>
        /// Throws AtValueFromRegisterIsNeededException with the watermeter's register number until
        /// that register has a value.
        /// </summary>
        private Data.Watermeter WatermeterValue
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

        /// <summary>
        /// Lists the watermeter as the only dependency in a freshly created array.
        /// </summary>
        public override IRegister[] IsDependentOn
        {
            get
            {
                return new IRegister[]
                {
                    _watermeter
                };
            }
        }

        /// <summary>
        /// Depends on WatermeterValue, so it throws when the watermeter is empty.
        /// </summary>
        protected override WaterMeterPulseTypes PulseType
        {
            get { return (WaterMeterPulseTypes) WatermeterValue.PulseType; }
        }

        public event EventHandler Encoded;
        public event EventHandler Decoded;

        /// <summary>
        /// Decoded fires after the base decode, whatever boolean it returns.
        /// </summary>
        public override bool Decode(byte[] data, bool isRead)
        {
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// Encoded fires after base.Encode of the ReadData array returns normally.
        /// </summary>
        public override bool Encode(ReadData[] value)
        {
            var result = base.Encode(value);
            
            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }
            
            return result;
        }

        /// <summary>
        /// The base constructor runs first, then the register code is checked before the
        /// watermeter. So an out-of-range code throws a plain Exception even when the watermeter is
        /// also null.
        /// </summary>
        internal VolumeSavedMonth(byte registerCode, IDateTimeProvider deviceDateTimeProvider, Watermeter watermeter, Units unit) :
            base(deviceDateTimeProvider)
        {
            // Allows only 112 through 127 inclusive, which is 0x70 to 0x7F, sixteen codes in all.
            if (registerCode < 112 || registerCode > 127)
            {
                throw new Exception("Invalid register");
            }

            if (watermeter == null)
            {
                throw new ArgumentNullException("watermeter");
            }

            _registerCode = registerCode;
            _watermeter = watermeter;
            _unit = unit;
            
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        /// <summary>
        /// Maps the register code to a count starting at one: 112 gives 1, 115 gives 4 and 127
        /// gives 16.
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
