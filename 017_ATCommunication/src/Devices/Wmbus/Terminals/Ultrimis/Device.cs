/*
 * Decodes wM-BUS frames from the Ultrimis cold-water meter into its registers and builds a monthly
 * logged read from them. OnDecode rewraps a plain frame as an OMS frame built with the device's
 * crypto engine and key, and checks a CRC to detect a wrong key. It then walks the decoded
 * parameters. For each parameter, GetValue scales the raw number and GetRegisterCode picks a
 * target register. The error-flags mask is split across three event registers, while decimal
 * values go to their matching register. AreLoggedReadsReceived and OnGetLoggedReads both depend on
 * the VolumeStorage1 register that decoding fills.
 */
using System;
using System.Collections.Generic;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Protocols.Wmbus.Parameters.Data;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Devices;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using AT.Communication.Reads;
using AT.Communication;
using RegistersCollection = AT.Communication.Devices.Wmbus.Terminals.Ultrimis.Registers.RegistersCollection;
using ValueTypes = AT.Communication.Protocols.Wmbus.Data.ValueTypes;

namespace AT.Communication.Devices.Wmbus.Terminals.Ultrimis
{
    /// <summary>
    /// Device profile for Ultrimis: fixed identification properties plus decoding into a
    /// RegistersCollection. The crypto engine and key passed to the constructor are handed to the
    /// base class.
    /// </summary>
    public class Device : Wmbus.Device<RegistersCollection>
    {
        /// <summary>
        /// Метод конфигурации безопасности.
        /// </summary>
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.EncrytableWrite; }
        } // ConfigurationSecurity

        /// <summary>
        /// Режим шифрования данных передаваемых в прямом направлении.
        /// </summary>
        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        } // EncryptionMode

        public override byte Hw
        {
            get { return 0x16; }
        } // Hw

        /// <summary>
        /// Вращающийся регистр.
        /// </summary>
        public override bool IsRotaryRegister { get { return false; } }

        /// <summary>
        /// Строковый код производителя.
        /// </summary>
        public override string ManufacturerCode
        {
            get { return "APA"; }
        } // ManufacturerCode

        /// <summary>
        /// Максимально допустимый серийный номер прибора.
        /// </summary>
        public override uint MaxRadioNumber
        {
            // Radio numbers range from MinRadioNumber 0 up to eight decimal digits.
            get { return 99999999; }
        } // MaxRadioNumber

        /// <summary>
        /// Тип счетчика, установленный на приборе.
        /// </summary>
        public override MeterTypes MeterType
        {
            get { return MeterTypes.ColdWater; }
        } // MeterType

        /// <summary>
        /// Минимально допустимый серийный номер прибора.
        /// </summary>
        public override uint MinRadioNumber
        {
            get { return 0; }
        } // MinRadioNumber

        /// <summary>
        /// Список поддерживаемых SW.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get { return new byte[] { 0x01 }; }
        } // SupportedSw

        /// <summary>
        /// Тип прибора.
        /// </summary>
        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.Ultrimis; }
        } // Type

        /// <summary>
        /// Конструктор.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(null, cryptoEngine, cryptographicKey) { }

        protected override bool AreLoggedReadsReceived()
        {
            // Logged reads count as received once decoding has created the VolumeStorage1
            // register, which GetRegisterCode assigns to liter volumes at storage 1.
            return Registers.GetReadRegister((byte)RegisterCodes.VolumeStorage1) != null;
        } // AreLoggedReadsReceived()

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // No device clock is taken from this meter's frames, so null is returned.
            return null;
        } // GetDeviceDateTime()

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // No fabrication number is taken from this meter's frames; null is returned.
            return null;
        } // GetParameterMeterFabricalNumber()

        protected override RegistersCollection GetRegisters()
        {
            // Each call hands out a fresh, empty register collection.
            return new RegistersCollection();
        } // GetRegisters()

        protected override void OnDecode(Protocols.Wmbus.Frame frame)
        {
            // A null frame leaves the registers unchanged.
            if (frame == null)
                return;

            if (!(frame is Protocols.Wmbus.Oms.Frame))
            {
                //В начале все пакеты обрабатываются как НЕ зашифроанные WmbusFrame
                //После определения данных на шифрования, пытаемся перевести бинарные данные в Frame для дешифровки.
                frame = new Protocols.Wmbus.Oms.Frame(frame.EncodedData, CryptoEngine, AesKey, frame.HasCrc);

                // The rebuilt frame's EncodedData is checked with the wM-BUS CRC-16 from
                // CalculateCrc(EncodedData, 2, 14) against its first two bytes. A mismatch is
                // reported as an invalid encryption key, not as a transmission error.
                Crc16Wmbus crcWmbus = new Crc16Wmbus();
                byte[] calculatedCRC = crcWmbus.CalculateCrc(frame.EncodedData, 2, 14);
                if (frame.EncodedData[0] != calculatedCRC[0] || frame.EncodedData[1] != calculatedCRC[1])
                    throw new AtException(AtErrorCodes.InvalidEncryptionKey);
            }

            // Application data is decoded only after the possible rewrap, so the OMS frame's own
            // decoding is used for plain input.
            frame.DecodeApplicationData();

            // Frames without application data or a parameter collection end decoding here;
            // registers filled by earlier frames keep their values.
            if (frame.ApplicationData == null || frame.ApplicationData.Parameters == null)
                return;

            foreach (Protocols.Wmbus.Parameters.Parameter parameter in frame.ApplicationData.Parameters.Parameters)
            {
                // Parameters with no VIB are skipped, since both GetValue and GetRegisterCode read
                // the VIB.
                if (parameter.VIB == null) continue;

                object value = GetValue(parameter);
                RegisterCodes? registerCode = GetRegisterCode(parameter);

                // Parameters that GetRegisterCode does not map are ignored: non-liter volumes,
                // storages other than 0 and 1, and any other value type.
                if (registerCode == null)
                    continue;

                //Обработка событий (так как Ultrimis записывает события в виде коллекции бит)
                if (registerCode == RegisterCodes.LastMonthManufacturerSpecificErrorCode)
                {
                    // Only a decimal value is used. GetValue returns the raw DataValue when it is
                    // not a DecimalTypeBase holding a value, and such a mask is dropped.
                    if (value is decimal mask)
                    {
                        // The mask carries one byte per period: bits 0-7 for last month, 8-15 for
                        // this month, 16-23 for current. For example, 0x030201 gives 0x01, 0x02
                        // and 0x03 respectively; bits 24-31 are not read. The decimal-to-int cast
                        // truncates a fraction and throws OverflowException beyond the int range.
                        uint events = (uint) (int) mask;

                        // Each register is fetched or created, so all three event registers exist
                        // after any decoded mask.
                        IRegister register = Registers.GetOrCreateRegister(RegisterCodes.LastMonthManufacturerSpecificErrorCode);
                        ((AT.Communication.Registers.Register<EventFlags>) register).Encode((EventFlags) (byte) (events >> 0));

                        register = Registers.GetOrCreateRegister(RegisterCodes.ThisMonthManufacturerSpecificErrorCode);
                        ((AT.Communication.Registers.Register<EventFlags>) register).Encode((EventFlags) (byte) (events >> 8));

                        register = Registers.GetOrCreateRegister(RegisterCodes.CurrentManufacturerSpecificErrorCode);
                        ((AT.Communication.Registers.Register<EventFlags>) register).Encode((EventFlags) (byte) (events >> 16));
                    }
                }
                else
                {
                    // All other codes write into the register created for them, but only when it
                    // is an Ultrimis Register<decimal> and the value is decimal. Otherwise the
                    // parameter is dropped silently.
                    IRegister register = Registers.GetOrCreateRegister((RegisterCodes) registerCode);

                    if (register is Ultrimis.Registers.Register<decimal> && value is decimal v)
                        ((Ultrimis.Registers.Register<decimal>) register).Encode(v);
                }
            }
        } // OnDecode()

        /// <summary>
        /// Fixed list of the seven event types this device declares.
        /// </summary>
        protected override IEnumerable<AT.Models.Events.Types> OnGetAvailableEvents()
        {
            yield return AT.Models.Events.Types.ARegisterReset;
            yield return AT.Models.Events.Types.BatteryLow;
            yield return AT.Models.Events.Types.EmergingEchoWire;
            yield return AT.Models.Events.Types.MaximalChannelReading;
            yield return AT.Models.Events.Types.BrokenDiaphragm;
            yield return AT.Models.Events.Types.InertiaDiaphragm;
            yield return AT.Models.Events.Types.WaterUpFilter;
        } // OnGetAvailableEvents()

        protected override ReadData[] OnGetLoggedReads(System.DateTime readDate, bool isSureReading)
        {            
            // The monthly read is built solely from the VolumeStorage1 register. Null is returned
            // when that register is missing, is not a Register<decimal>, or has no value yet.
            AT.Communication.Registers.Register<decimal> readRegister = Registers.GetReadRegister((byte)RegisterCodes.VolumeStorage1) as AT.Communication.Registers.Register<decimal>;
            if (readRegister == null || readRegister.ValueObject == null)
                return null;

            // monthOfReport receives a year and dayOfReport a month: the month before readDate,
            // rolled back into December of the previous year for a January read date.
            int monthOfReport = readDate.Month == 1 ? readDate.Year - 1 : readDate.Year;
            // For a January read date in year 1 the previous year would be 0, below DateTime's
            // minimum, so year 1 is used.
            if (monthOfReport == 0)
                monthOfReport = 1;
            int dayOfReport = readDate.Month == 1 ? 12 : readDate.Month - 1;

            // The read is stamped 23:59:59 on the last day of that month with readDate's Kind. A
            // March read date gives the end of February (28 or 29 via DaysInMonth), and a January
            // one gives December 31 of the year before. The value goes out as Channel1 in liters.
            return new ReadData[]
            {
                new ReadData(
                    new System.DateTime(monthOfReport, dayOfReport, System.DateTime.DaysInMonth(monthOfReport, dayOfReport), 23, 59, 59, readDate.Kind),
                    ReadTypes.Monthly, new List<ParameterBase>
                    {
                        new Numeric(global::AT.Models.Parameters.Types.Channel1, readRegister.Value, SiPrefixes.NoPrefix, global::AT.Models.Parameters.Units.L,"1")
                    }, isSureReading)
            };
        }

        /// <summary>
        /// Метод приводит значение параметра в читабельный вид.
        /// </summary>
        /// <param name="parameter">Исследуемый параметр.</param>
        /// <returns>Пересчитанное с учетом мультипликатора значение.</returns>
        private static object GetValue(Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // Only DecimalTypeBase values that hold a value are scaled; anything else is returned
            // unchanged as the DataValue object.
            DecimalTypeBase dataValue = parameter.DataValue as DecimalTypeBase;

            if (dataValue == null || !dataValue.HasValue)
                return parameter.DataValue;

            // The base multiplier comes from the VIB and is corrected by a combinable VIFE when
            // one is present.
            decimal multiplier = parameter.VIB.Multiplier;

            if (parameter.VIB.VifeCombinableType != null &&
                ((int)parameter.VIB.VifeCombinableType >= 0x70 && (int)parameter.VIB.VifeCombinableType <= 0x77 ||
                 parameter.VIB.VifeCombinableType == VifeCombinableTypes.VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_100))
            {
                // The VIFE code minus 118 is the power of ten. For example, 0x70 (112) gives
                // 10^-6, 0x73 (115) gives 10^-3, and 0x77 (119) gives 10^1. The same formula is
                // applied to VIFE_MULTIPLICATIVE_CORRECTION_FACTOR_FOR_VALUE_100.
                multiplier = multiplier * (decimal)Math.Pow(10, (int)parameter.VIB.VifeCombinableType - 118);
            }

            // The result is a decimal; for example, raw 1234 with multiplier 0.001 gives 1.234.
            return (decimal) dataValue * multiplier;
        } // GetValue()

        /// <summary>
        /// Метод получения кода типа регистра для Ultrimis.
        /// </summary>
        /// <param name="parameter">Параметр.</param>
        /// <returns>Код типа регистра.</returns>
        private RegisterCodes? GetRegisterCode(Protocols.Wmbus.Parameters.Parameter parameter)
        {
            // The DIB storage number selects among the volume registers below.
            ulong storage = parameter.DIB.Storage;

            switch (parameter.VIB.ValueType)
            {
                case ValueTypes.Volume:

                    // Only liter volumes are mapped; other volume units fall through to null.
                    if (parameter.VIB.Unit == Protocols.Wmbus.Data.Units.VolumeL)
                    {
                        switch (storage)
                        {
                            case 0x00:
                                // Storage 0 liters go to Volume, unless marked as
                                // accumulation of the negative contribution.
                                return parameter.VIB.VifeCombinableType != VifeCombinableTypes.VIFE_ACCUMULATION_NEGATIVE_CONTRIBUTION ? 
                                    RegisterCodes.Volume : RegisterCodes.AccumulationNegativeContributionStorage2;

                            case 0x01:
                                // Storage 1 is the stored volume that AreLoggedReadsReceived and
                                // OnGetLoggedReads rely on.
                                return RegisterCodes.VolumeStorage1;
                        }
                    }

                    // Liter volumes at storages other than 0 and 1 also end here and yield null.
                    break;

                //Ultrimis использует одну битовую маску на все события (предупреждения и ошибки)
                case ValueTypes.ErrorFlagsBinary:
                    // The whole mask is returned under the last-month code; OnDecode then splits
                    // it into the three period registers.
                    return RegisterCodes.LastMonthManufacturerSpecificErrorCode;
            }

            return null;
        } // GetRegisterCode()
    } // class Device
}
