/*
 * Models one wireless M-Bus water-meter terminal: it fixes the identity the meter reports, builds
 * outgoing command frames and decodes replies into the shared Registers collection. OnDecode fills
 * Registers and turns decoder and device error codes into exceptions. The read-side members then
 * read that same collection: the clock, the fabrication number, the tip alarm and the monthly
 * logged reads. They return null or skip their work when a register was not read. GetRegisters
 * builds that collection from AvailablePulseWeights and UnsupportedRegisters. Every command frame
 * uses GetAcc(), CryptoEngine and AesKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Models;
using AT.Communication.Exceptions;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.Oms;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Enums;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Prototypes;
using Apt.Utils;
using Apt.Utils.Conversion;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Procedures.Validators;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Bases;
using AT.Communication.Registers.Coders;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.WmbusParameters;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Registers.Cfg;
using AT.Models.Parameters;
using AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1.Exceptions;
using AT.Events;
using Types = AT.Models.Events.Types;
using DateTime = System.DateTime;

namespace AT.Communication.Devices.Wmbus.Terminals.AT_Wmbus_16_1
{
    public class Device : WaterMeterBase<RegistersCollection>
    {
        #region Validatory

        /// <summary>
        /// Builds a new one-element array on every get, so no caller can change a shared list of
        /// validators.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators
        {
            get { return new RegistersBeforeWriteValidator[] { new FrameT1ConfigurationValidator() }; }
        }

        #endregion

        #region Rejestry nieobsługującę wersji

        /// <summary>
        /// GetRegisters passes this set into RegistersCollection, and it builds a new set on each
        /// get. Codes 0x45, 0x8D, 0xB7 and 0xB9 have no named constant in RegisterCodes, while
        /// CfgRangesOfDetectors does. Being virtual, a derived device can change the set.
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get { return new UnsupportedRegisters { new UnsupportedRegister(0x45, 9), new UnsupportedRegister(0x8D, 1), new UnsupportedRegister(0xB7, 8), new UnsupportedRegister(RegisterCodes.CfgRangesOfDetectors, 6), new UnsupportedRegister(0xB9, 1) }; }
        }

        #endregion

        #region Gettery settery

        /// <summary>
        /// Hides the base Model with a typed view. Both accessors go through base.Model, so the two
        /// always hold the same value.
        /// </summary>
        public new AtWmbus161 Model
        {
            get { return (AtWmbus161)base.Model; }
            set { base.Model = value; }
        }

        #endregion

        #region Inicjalizacja

        /// <summary>
        /// The TimeSpan converts implicitly to the TimeSpan? the base expects, so a
        /// time-synchronization threshold is always supplied.
        /// </summary>
        public Device(TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus161.Basic;
        }

        /// <summary>
        /// Passes null as the threshold, so this device is built without one.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            Model = AtWmbus161.Basic;
        }

        /// <summary>
        /// Unlike the public constructors, it leaves Model at whatever the base sets, so a derived
        /// device can choose its own.
        /// </summary>
        protected Device(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
        }

        #endregion

        #region Metody

        /// <summary>
        /// Lists every value of the AtWmbus161 enum, with no filtering.
        /// </summary>
        public AtWmbus161[] GetAvailableModels()
        {
            return EnumExtension.GetValues<AtWmbus161>().ToArray();
        }

        #endregion

        #region Ustawienia

        /// <summary>
        /// GetRegisters passes the same single-value collection into RegistersCollection.
        /// </summary>
        public override ICollection<WaterMeterPulseTypes> AvailablePulseWeights
        {
            get { return new[] { WaterMeterPulseTypes.Undefined }; }
        }

        public override uint MinRadioNumber
        {
            get { return 0; }
        }

        /// <summary>
        /// Together with MinRadioNumber this allows 0 to 99999999, that is, at most eight decimal
        /// digits.
        /// </summary>
        public override uint MaxRadioNumber
        {
            get { return 99999999; }
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.Aes256; }
        }

        #endregion

        #region Zdarzenia

        /// <summary>
        /// The HashSet drops TipPickUpPlaced if the static set already holds it. It is the alarm
        /// that OnGetEventsDetails raises.
        /// </summary>
        protected override IEnumerable<Types> OnGetAvailableEvents()
        {
            return new HashSet<Types>(DeviceEvents.StaticAvailableEvents) { Types.TipPickUpPlaced };
        }

        #endregion

        #region Identyfikacja

        public override byte Hw
        {
            // Derived from MeterType, so it is the underlying byte of MeterTypes.Water.
            get { return (byte)MeterType; }
        }

        public override IEnumerable<byte> SupportedSw
        {
            get { return new HashSet<byte> { 0x05 }; }
        }

        public override string ManufacturerCode
        {
            get { return "APA"; }
        }

        #endregion

        #region Szyfrowanie

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }

        #endregion

        #region Typy rejestru i urządzenia

        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.AtWmbus161; }
        }

        public override MeterTypes MeterType
        {
            get { return MeterTypes.Water; }
        }

        #endregion

        #region Odczyt danych

        public override bool IsRotaryRegister
        {
            get { return true; }
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            // The base fills the collection first, so the flag below can only add or overwrite the
            // TipPickUpPlaced alarm. When the flag is false, the alarm is left as the base set it.
            base.OnGetEventsDetails(readDate, collection);

            if (Registers.ManufacturerSpecific.T1FrameNotContainVolumeRegister)
            {
                var alarm = collection.GetOrCreateAlarm(Types.TipPickUpPlaced, null);
                alarm.IsCurrent = true;
                alarm.Occurred = true;
            }
        }

        #endregion

        #region Datowniki

        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // Returns null unless the Clock register was read and both its value and its clock are
            // non-null. The same DateAndTime supplies both the date and its TimeOfDay.
            var clockRegister = Registers.GetReadRegister(RegisterCodes.Clock) as Registers.Clock;
            return clockRegister != null && clockRegister.Value != null && clockRegister.Value.Clock != null ? new DeviceDateAndTime(clockRegister.Value.Clock.DateAndTime, clockRegister.Value.Clock.DateAndTime.TimeOfDay) : null;
        }

        #endregion

        #region Polecenia

        /// <summary>
        /// Wraps one page number and its data in a manufacturer-specific block with a new
        /// RtcClock4B. It shares the CI field and the encryption arguments with the read and write
        /// frames below.
        /// </summary>
        internal Frame GetFrameBootloader(byte numberOfPage, byte[] pageData)
        {
            var mSpec = new ManufacturerSpecific(new RtcClock4B(), numberOfPage, pageData);
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, GetAcc(), new[] { mSpec }, CryptoEngine, AesKey);
        }

        internal Frame GetFrameT2ToRead(ICollection<byte> regNumbersToRead)
        {
            RtcClock4B rtcClock4B = new RtcClock4B();
            var mSpec = new ManufacturerSpecific(Registers, rtcClock4B, regNumbersToRead);
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, GetAcc(), new[] { mSpec }, CryptoEngine, AesKey);
        }

        /// <summary>
        /// Each register number is resolved in order, and duplicates are added twice. The first
        /// number that yields no register throws before any frame is built. A null input gives a
        /// null list, while an empty input gives an empty list, so the block is built differently
        /// in the two cases.
        /// </summary>
        internal Frame GetFrameT2ToSave(byte profileId, ControlByte controlByte, IEnumerable<Types> eventsToReset, IEnumerable<byte> numbersOfRegistersToWrite)
        {
            RtcClock4B rtcClock4b = new RtcClock4B();

            List<IRegister> registerList = null;
            if (numbersOfRegistersToWrite != null)
            {
                registerList = new List<IRegister>();
                foreach (var nor in numbersOfRegistersToWrite)
                {
                    var rejestr = Registers.GetOrCreateRegister(nor);
                    if (rejestr == null)
                    {
                        throw new AtException(AtErrorCodes.RegisterNotFound);
                    }
                    registerList.Add(rejestr);
                }
            }

            var fSpec = new ManufacturerSpecific(rtcClock4b, controlByte, eventsToReset, profileId, registerList);
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.CMDToDevice12Bytes_0x5B, GetAcc(), new[] { fSpec }, CryptoEngine, AesKey);
        }

        internal Frame GetFrameT2ToConfirmTurnOnStorageMode()
        {
            // Builds a short SND-NKE frame from the device's own address, Hw, Sw and manufacturer
            // code, with no manufacturer data.
            return new FrameSndNke(AField, Hw, Sw, ManufacturerCode, 0x00, new ConfigurationField { EncryptionMode = EncryptionMode }, GetAcc(), true, CryptoEngine, AesKey);
        }

        #endregion

        #region Parametry

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            // Returns null when the manufacturer-number register was not read. Otherwise its value
            // is formatted with the invariant culture, so the text does not depend on the machine
            // locale.
            var wynik = Registers.GetReadRegister(RegisterCodes.CfgManufacturerNumber) as CfgManufacturerNumber;
            if (wynik == null)
            {
                return null;
            }
            string val = wynik.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return new Alphanumeric(AT.Models.Parameters.Types.MeterFabricalNumber, val, "1");
        }

        #endregion

        #region Rejestry

        protected override RegistersCollection GetRegisters()
        {
            return new RegistersCollection(AvailablePulseWeights, UnsupportedRegisters);
        }

        protected override void OnDecode(AT.Communication.Protocols.Wmbus.Frame frame)
        {
            // The order matters. Decoding fills Registers, then decoder errors are raised, then a
            // missing ApplicationData is raised, and only after that is the device error code
            // checked.
            Registers.Decode(frame);
            if (Registers.HasError)
            {
                throw Registers.Error;
            }
            if (frame.ApplicationData == null)
            {
                throw new NullReferenceException("ApplicationData");
            }

            if (Registers.ManufacturerSpecific.ErrorCode != null)
            {
                // A null code or a code of 0x00 to 0x02 passes. For example, 0x02 is accepted and
                // 0x03 throws ManufacturerResponseErrorCodeException.
                if (Registers.ManufacturerSpecific.ErrorCode.Value >= 0x03)
                {
                    throw new ManufacturerResponseErrorCodeException(Registers.ManufacturerSpecific.ErrorCode.Value);
                }
            }
        }

        #endregion

        #region Reads

        protected override bool AreLoggedReadsReceived()
        {
            // True as soon as any returned register is a monthly saved-volume register, whatever
            // its contents.
            return Registers.GetReadRegisters(true).Any(r => r is VolumeSavedMonthBase);
        }

        /// <summary>
        /// Merges the entries of all monthly saved-volume registers by ReadDate. When two registers
        /// hold the same date, the register met later in the list wins. For example, if two
        /// registers both give date D, only the second entry survives. Every merged entry then has
        /// SureReading set, and the entries are returned newest first, or null when there are none.
        /// </summary>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            List<IRegister> readRegisters = Registers.GetReadRegisters();
            Dictionary<DateTime, ReadData> slownik = new Dictionary<DateTime, ReadData>();
            foreach (IRegister register in readRegisters)
            {
                if (register is VolumeSavedMonthBase)
                {
                    VolumeSavedMonthBase reck = (VolumeSavedMonthBase)register;
                    if (!isSureReading)
                    {
                        // For a reading that is not sure, the register re-derives its entries from
                        // readDate before they are merged.
                        reck.DecodeManually(readDate);
                    }

                    foreach (var m in reck.Value)
                    {
                        if (slownik.ContainsKey(m.ReadDate))
                        {
                            slownik[m.ReadDate] = m; // hak na wypadek kiedy róne rejstry trzymały ten sam odczyt
                        }
                        else
                        {
                            slownik.Add(m.ReadDate, m);
                        }
                    }
                }
            }

            foreach (var l in slownik)
            {
                // Overwrites any SureReading value the registers set, so every returned entry
                // matches the caller's isSureReading.
                l.Value.SureReading = isSureReading;
            }

            if (slownik.Count != 0)
            {
                return (from i in slownik.Values orderby i.ReadDate descending select i).ToArray();
            }
            return null;
        }
        #endregion
    }
}
