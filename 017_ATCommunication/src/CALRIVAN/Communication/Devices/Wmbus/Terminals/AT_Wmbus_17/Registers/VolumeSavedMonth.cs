/*
 * One saved-volume register class that serves a block of register codes, each covering a different
 * number of months. The code passed to the constructor must be between 0x70 and 0x7f. It becomes
 * both the register Number and, by offset from 0x70, the month count given to the base. The pulse
 * type is read from a watermeter register and throws AtValueFromRegisterIsNeededException until
 * that register has a value. Encode and Decode delegate to the base and then raise their events.
 */
using System;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers.Data;
using CALRIVAN.Communication.Exceptions;
using CALRIVAN.Communication.Registers;
using CALRIVAN.Enums;
using CALRIVAN.Models.Parameters;

namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.AT_Wmbus_17.Registers
{
    public class VolumeSavedMonth : VolumeSavedMonthBase, IDependentRegister
    {
        /// <summary>
        ///  Manager for the dependency collection.
        /// </summary>
        private readonly RegisterDependncyResolver _dependncyResolver;

        private readonly Watermeter _watermeter;
        private readonly Units _unit;
        /// <summary>
        /// Validated range 0x70–0x7f; drives both Number and NumberOfMonths.
        /// </summary>
        private readonly byte _registerCode;

        public override Units Unit
        {
            get { return _unit; }
        }

        private Data.Watermeter WatermeterValue
        {
            get
            {
                // Throws with the watermeter register's Number while its value is still missing.
                if (_watermeter.ValueObject == null)
                {
                    throw new AtValueFromRegisterIsNeededException(_watermeter.Number);
                }

                return _watermeter.Value;
            }
        }

        public override IRegister[] IsDependentOn
        {
            get
            {
                // A new array on each call, containing just the watermeter register.
                return new IRegister[] { _watermeter };
            }
        }

        protected override WaterMeterPulseTypes PulseType
        {
            get
            {
                return (WaterMeterPulseTypes)WatermeterValue.PulseType;
            }
        }

        /// <inheritdoc/>
        public event EventHandler Encoded;

        /// <inheritdoc/>
        public event EventHandler Decoded;

        /// <inheritdoc />
        public override bool Decode(byte[] data, bool isRead)
        {
            // Decoded is raised after the base call, regardless of its result.
            var result = base.Decode(data, isRead);

            if (Decoded != null)
            {
                Decoded(this, EventArgs.Empty);
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Encode(Reads.ReadData[] value)
        {
            // Encoded fires after the base encodes the array, even when the result is false.
            var result = base.Encode(value);

            if (Encoded != null)
            {
                Encoded(this, EventArgs.Empty);
            }

            return result;
        }

        internal VolumeSavedMonth(byte registerCode, Models.IDateTimeProvider deviceDateTimeProvider, Watermeter watermeter, Units unit)
            : base(deviceDateTimeProvider)
        {
            // The range check runs before the null check. A bad code is reported with a plain
            // Exception even if watermeter is also null.
            if (registerCode < 0x70 || registerCode > 0x7f)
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

            // Dependency registration happens last, once _watermeter is set.
            _dependncyResolver = new RegisterDependncyResolver(this);
            _dependncyResolver.Add(_watermeter);
        }

        protected override int NumberOfMonths
        {
            // Maps the code to a count starting at one: 0x70 gives 1, 0x73 gives 4, and 0x7f gives
            // 16.
            get { return _registerCode - 0x70 + 1; }
        }

        public override byte Number
        {
            // The register number is the constructor's code itself, so each instance answers to
            // one code in the 0x70–0x7f block.
            get { return _registerCode; }
        }
    }
}
