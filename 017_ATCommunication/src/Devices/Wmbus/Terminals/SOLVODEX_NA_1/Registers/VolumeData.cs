/*
 * Decodes a logged block of monthly volume readings. The block starts with a 4-byte clock,
 * followed by one 4-byte counter for each month. The register code sets how many counters the
 * block holds. Each counter is multiplied by the watermeter pulse weight and rounded, then dated
 * one month earlier than the entry before it. The register cannot be read through a Parameter,
 * encoded or written. It only decodes raw bytes passed to the byte-array overload of OnDecode.
 */
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Common;
using AT.Communication.Reads;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Models.Parameters;
using System;
using AT.Models;
using AT.Models.Reads;
using System.Collections.Generic;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles;
using AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers.Data;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using Apt.Utils;
using Units = AT.Communication.Protocols.Wmbus.Data.Units;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers
{

    public class VolumeData : WmbusRegisterWatermeterDependent<ReadData[]>, IProfile, IDisposable
    {
        #region Members

        private readonly byte _length;
        private readonly byte _registerCode;
        /// <summary>
        /// Size in bytes of the leading clock field.
        /// </summary>
        private const int ClockLenght = 4;

        #endregion


        #region Constructors

        internal VolumeData(byte registerCode, Watermeter watermeter)
            : base(watermeter)
        {
            _registerCode = registerCode;
            // Codes from 240 up add one 4-byte counter each. Code 240 gives 4 + 1*4 = 8 bytes, and
            // 243 gives 4 + 4*4 = 20. Code 239 gives a length of 4, which holds no counters.
            _length =
                (byte)(ClockLenght + (((_registerCode - 240) + 1) * 4));
        }

        #endregion

        #region Properties

        public override bool IsLoggedReadRegister
        {
            get { return true; }
        }

        public override byte Length
        {
            get { return _length; }
        }

        internal override ValueTypes ValueType
        {
            get { return ValueTypes.Volume; }
        }

        internal override Units Unit
        {
            get { return Units.VolumeL; }
        }

        internal override DataFieldTypes Type
        {
            get { return DataFieldTypes.DIF_SPECIAL_FUNCTION; }
        }

        internal override VIF_CODES VifCode
        {
            get { return VIF_CODES.VIF_MANUFACTURER_SPECIFIC; }
        }

        public override byte Number
        {
            get { return _registerCode; }
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override bool CanBeSaved
        {
            get { return false; }
        }

        public override bool CanBeRead
        {
            get { return false; }
        }

        public override bool CanBeReset
        {
            get { return false; }
        }

        public override bool IsAvailableInT1Mode
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// No protocol parameter is created for this register, which fits the Parameter overload of
        /// OnDecode throwing.
        /// </summary>
        protected override Parameter CreateParameter()
        {
            return null;
        }

        /// <summary>
        /// The data must hold at least Length bytes. The array size is (Length - 4) / 4, so a
        /// length of 20 yields four readings.
        /// </summary>
        protected override ReadData[] OnDecode(byte[] data)
        {
            var readDataCollection = new ReadData[((_length - ClockLenght) / 4)];

            // The clock date is taken from the first four bytes as a type F date/time.
            var readDate = (DateTime)new TypeF(data.GetSubArray(0, ClockLenght));
            // A clock at minute 0 keeps its time, and any other minute gets 59 seconds added.
            readDate = readDate.Minute == 0 ? readDate.AddSeconds(0) : readDate.AddSeconds(59);
            var index = 0;
            var byteStart = ClockLenght;

            while (index < readDataCollection.Length)
            {
                // Index 0 carries the clock date, index 1 one month earlier, and so on backwards.
                var date = DateTimeExtension.AddMonths(readDate, ((-1) * index));
                // Each counter is read as a 32-bit type B integer, then multiplied by the current
                // pulse weight to give litres before rounding.
                var value = (decimal)new TypeB(data.GetSubArray(byteStart, 4), DataFieldTypes.DIF_32_BIT_INTEGER) * WatermeterValue.PulseWeight;
                value = WatermeterValue.Round(value);
                readDataCollection[index] = new ReadData(date, ReadTypes.DATA,
                    new List<ParameterBase>()
                    {
                        new Numeric(AT.Models.Parameters.Types.Volume, value, null, global::AT.Models.Parameters.Units.L, "1.1", null),
                    });

                index++;
                byteStart += 4;
            }

            return readDataCollection;
        }

        public override ReadData[] OnDecode(Parameter parameter)
        {
            throw new NotSupportedException();
        }

        protected override byte[] OnEncode(ReadData[] value)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
