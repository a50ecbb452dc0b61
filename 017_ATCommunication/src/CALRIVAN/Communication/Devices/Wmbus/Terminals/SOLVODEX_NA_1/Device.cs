namespace CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1
{
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Bootloader;
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Parameters;
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Procedures.Validators;
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Profiles;
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Registers;
    using CALRIVAN.Communication.Devices.Wmbus.Terminals.SOLVODEX_NA_1.Status;
    using CALRIVAN.Communication.Exceptions;
    using CALRIVAN.Communication.Procedures.Bases;
    using CALRIVAN.Communication.Protocols.Wmbus;
    using CALRIVAN.Communication.Protocols.Wmbus.ApplicationData;
    using CALRIVAN.Communication.Protocols.Wmbus.Data;
    using CALRIVAN.Communication.Protocols.Wmbus.Oms.Data;
    using CALRIVAN.Communication.Protocols.Wmbus.Parameters.Data;
    using CALRIVAN.Communication.Protocols.Wmbus.Tc;
    using CALRIVAN.Communication.Reads;
    using CALRIVAN.Communication.Registers.Coders;
    using CALRIVAN.Enums;
    using CALRIVAN.Events;
    using CALRIVAN.Models.Devices;
    using CALRIVAN.Models.Devices.Models;
    using CALRIVAN.Models.Events;
    using CALRIVAN.Models.Parameters;
    using CALRIVAN.Models.Reads;
    using CALRIVAN.Prototypes;
    using CALRIVAN.Utils;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using DeviceTypes = CALRIVAN.Models.Devices.Types;
    using EventTypes = CALRIVAN.Models.Events.Types;
    using Parameter = CALRIVAN.Communication.Protocols.Wmbus.Parameters.Parameter;
    using ParameterTypes = CALRIVAN.Models.Parameters.Types;

    /// <summary>
    /// Urządzenie typu APT.OMS-NA-1.x.x
    /// </summary>
    public class Device : Wmbus.Device<RegistersCollection>
    {
        #region Fields

        private static HashSet<byte> _supportedSw;

        private readonly SoftwareType _softwareType;

        #endregion

        #region Properties

        private ICollection<byte> _energyProfileRegisters;

        /// <summary>
        /// Pobiera numery rejestrów zawierających synchroniczny (w określonych odstępach czasu) profili energii zużytej.
        /// </summary>
        public ICollection<byte> EnergyProfileRegisters
        {
            get
            {
                // The list is computed once on first access and cached. Registers that become
                // available later do not appear in it.
                if (this._energyProfileRegisters != null)
                {
                    return this._energyProfileRegisters;
                }

                return this._energyProfileRegisters = this.Registers.AvailableRegisters.Where(r => ((IWmbusRegister)r).IsEnergyProfile).Select(r => r.Number).ToList();
            }
        }

        /// <summary>
        /// Pobiera informacje na temat statusu urządzenia (dotyczy protokołu wireless M-Bus).
        /// </summary>
        public WmbusOmsStatus WmbusStatus { get; private set; }

        /// <summary>
        /// Pobiera lub ustawia kod błędu aplikacji.
        /// </summary>
        public ApplicationErrorCodes? ApplicationErrorCode { get; private set; }

        /// <summary>
        /// Pobiera kod alarmu urządzenia.
        /// </summary>
        public AlarmCodes? ApplicationAlarmCode { get; private set; }

        /// <summary>
        /// Pobiera typ urządzenia.
        /// </summary>
        public override DeviceTypes Type
        {
            get
            {
                return DeviceTypes.D_SOLVODEX_NA_1_X_X;
            }
        }

        /// <summary>
        /// Pobiera lub ustawia model urządzenia.
        /// </summary>
        public new CalviVo Model
        {
            get
            {
                return (CalviVo)base.Model;
            }

            set
            {
                base.Model = value;
            }
        }

        /// <summary>
        /// Pobiera minimalny numer radiowy urządzenia.
        /// </summary>
        public override uint MinRadioNumber
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Pobiera maksymalny numer radiowy urządzenia.
        /// </summary>
        public override uint MaxRadioNumber
        {
            get
            {
                // Together with MinRadioNumber, this allows any value of up to eight decimal
                // digits.
                return 99999999;
            }
        }

        /// <summary>
        /// Pobiera typ zabezpieczenia do konfiguracji urządzenia.
        /// </summary>
        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get
            {
                return TypeOfConfigurationSecurity.Optionally;
            }
        }

        /// <summary>
        /// Pobiera identyfikator modelu sprzętu.
        /// </summary>
        public override byte Hw
        {
            get
            {
                // This is the Water value of MeterTypes cast to a byte, so it follows MeterType.
                return (byte)this.MeterType;
            }
        }

        /// <summary>
        /// Pobiera zbiór wspieranych wersji oprogramowania.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                // The set is static, so every instance shares it. Only version 8 is listed.
                return _supportedSw ?? (_supportedSw = new HashSet<byte>
                {
                    8
                });
            }
        }

        /// <summary>
        /// Pobiera kod producenta wg OMS.
        /// </summary>
        public override string ManufacturerCode
        {
            get
            {
                return "APA";
            }
        }

        /// <summary>
        /// Pobiera tryb szyfrowania.
        /// W przypadku SOLVODEX-NA-x.x jest to na chwilę obecną zawsze AesCbcVZmienny.
        /// </summary>
        public override EncryptionModes EncryptionMode
        {
            get
            {
                return EncryptionModes.AesCbcVZmienny;
            }
        }

        /// <summary>
        /// Pobiera typ wskazania.
        /// </summary>
        public override MeterTypes MeterType
        {
            get
            {
                return MeterTypes.Water;
            }
        }

        /// <summary>
        /// Pobiera informację o wirowości dokonywanych odczytów
        /// Dotyczy typów CALRIVAN.OMS-NA-x.x
        ///     reset licznika po przeczytanie "nieczyste"
        /// </summary>
        public override bool IsRotaryRegister
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Pobiera walidatory wpisywanych wartości.
        /// </summary>
        internal override RegistersBeforeWriteValidator[] Validators
        {
            get
            {
                // A fresh array of validators is created on each access.
                return new RegistersBeforeWriteValidator[]
                {
                    new PulseWeightValidator(),
                    new FrameT1ConfigurationValidator()
                };
            }
        }

        /// <summary>
        /// Pobiera informację o nieobsługiwanych rejestrach licznika
        /// </summary>
        protected virtual UnsupportedRegisters UnsupportedRegisters
        {
            get
            {
                // A new collection is built on every access and passed to RegistersCollection in
                // GetRegisters. Being virtual, it can be overridden to exclude a different set of
                // registers.
                return new UnsupportedRegisters
                {
                    new UnsupportedRegister(6, 1),
                    new UnsupportedRegister(7, 1),
                    new UnsupportedRegister(60, 4),
                    new UnsupportedRegister(82, 4),
                    new UnsupportedRegister(88, 4),
                    new UnsupportedRegister(89, 4),
                    new UnsupportedRegister(93, 4),
                    new UnsupportedRegister(95, 4),
                    new UnsupportedRegister(99, 4),
                    new UnsupportedRegister(100, 16),
                    new UnsupportedRegister(101, 16)
                };
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Konstruktor zerujący wszystkie parametry.
        /// </summary>
        /// <param name="softwareType">Wersja oprogramowania licznika.</param>
        /// <param name="timeSynchronizationThreshold">Ustawia próg procentowy w porównaniu czasu wejściowego względem czasu na liczniku.</param>
        /// <param name="cryptoEngine">Wybór odszyfrowania sprzętowego lub programowego.</param>
        /// <param name="cryptographicKey">Klucz bezpieczeństwa do szyfrowania.</param>
        public Device(SoftwareType softwareType, TimeSpan timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this._softwareType = softwareType;
            // The public constructors set the model to Ade. The protected constructor below leaves
            // Model for a derived class to set.
            this.Model = CalviVo.Ade;
        }

        /// <summary>
        /// Konstruktor zerujący parametr próg synchronizacji wartością domyślną.
        /// </summary>
        /// <param name="softwareType">Wersja oprogramowania licznika.</param>
        /// <param name="cryptoEngine">Wybór odszyfrowania sprzętowego lub programowego.</param>
        /// <param name="cryptographicKey">Klucz bezpieczeństwa do szyfrowania.</param>
        public Device(SoftwareType softwareType, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(null, cryptoEngine, cryptographicKey)
        {
            // The threshold is passed to the base as null.
            this._softwareType = softwareType;
            this.Model = CalviVo.Ade;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="softwareType">Wersja oprogramowania licznika.</param>
        /// <param name="timeSynchronizationThreshold">Ustawia próg procentowy w porównaniu czasu wejściowego względem czasu na liczniku.</param>
        /// <param name="cryptoEngine">Wybór odszyfrowania sprzętowego lub programowego.</param>
        /// <param name="cryptographicKey">Klucz bezpieczeństwa do szyfrowania.</param>
        protected Device(SoftwareType softwareType, TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
            : base(timeSynchronizationThreshold, cryptoEngine, cryptographicKey)
        {
            this._softwareType = softwareType;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Zwraca dostępne / wspierane modele urządzenia
        /// </summary>
        /// <returns>AvailableModels</returns>
        public CalviVo[] GetAvailableModels()
        {
            return EnumExtension<CalviVo>.GetAvailableValues().ToArray();
        }

        /// <summary>
        /// Pobiera informację o zajścia jakieś zdarzenia bądź informacji dotyczącej chodzących profili w urządzeniu.
        /// </summary>
        /// <returns>True - czytaj logged odczyt. False nie czytaj logged odczytu.</returns>
        protected override bool AreLoggedReadsReceived()
        {
            // && binds tighter than ||, so each of the three groups is tested on its own, and any
            // one non-empty profile is enough. DifProfiles counts even when its entries carry
            // errors, although OnGetLoggedReads later skips those entries.
            if (this.Registers.MemoryVolumeProfile != null && this.Registers.MemoryVolumeProfile.Value != null && this.Registers.MemoryVolumeProfile.Value.Length > 0 ||
                this.Registers.DifProfiles != null && this.Registers.DifProfiles.Count > 0 ||
                this.Registers.ApaProfile != null && this.Registers.ApaProfile.Value != null && this.Registers.ApaProfile.Value.Length > 0)
            {
                return true;
            }

            foreach (var register in this.Registers.GetReadRegisters(true))
            {
                // Without profiles, logged reads exist only when an EnergyConsumption1 or
                // EnergyConsumptionX register was read.
                if (register is EnergyConsumption1 || register is EnergyConsumptionX)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Pobiera system zegarowy ze znacznika T urządzenia z najbardziej aktualnym zegarem (dla M-Bus może występować").
        /// </summary>
        /// <returns>Rejestr odpowiadający za zegar.</returns>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // Clock sources are tried in a fixed priority: 6-byte M-Bus, 4-byte M-Bus, Clock4B,
            // Clock3B, then 2-byte M-Bus. The first one read with a usable value wins, so
            // reordering these blocks changes which clock is reported when several are present. If
            // none is usable, the result is null.
            object obj = this.Registers.GetReadRegister((byte)MSABaseRegisters.ClockMbus6B);
            var clockMbus6B = obj as ClockMbus6B;
            if (clockMbus6B != null)
            {
                // Both the decoded value and the parameter's DataValue must be present. The date
                // and time are then taken from the parameter, not from Value.
                if (clockMbus6B.Value != null && clockMbus6B.Parameter != null && clockMbus6B.Parameter.DataValue != null && clockMbus6B.Parameter.DataValue.HasValue)
                {
                    return this.ToDeviceDateAndTime(clockMbus6B.Parameter.DataValue);
                }
            }

            obj = this.Registers.GetReadRegister((byte)MSABaseRegisters.ClockMbus4B);
            var clockMbusFourBytes = obj as ClockMbus4B;
            if (clockMbusFourBytes != null)
            {
                if (clockMbusFourBytes.Value.HasValue && clockMbusFourBytes.Parameter != null && clockMbusFourBytes.Parameter.DataValue != null && clockMbusFourBytes.Parameter.DataValue.HasValue)
                {
                    return this.ToDeviceDateAndTime(clockMbusFourBytes.Parameter.DataValue);
                }
            }

            obj = this.Registers.GetReadRegister((byte)MSABaseRegisters.Clock4B);
            var clockFourBytes = obj as Clock4B;
            if (clockFourBytes != null && clockFourBytes.Value != null && clockFourBytes.Value.Clock != null)
            {
                return new DeviceDateAndTime(clockFourBytes.Value.Clock.DateAndTime, clockFourBytes.Value.Clock.DateAndTime.TimeOfDay);
            }

            obj = this.Registers.GetReadRegister((byte)MSABaseRegisters.Clock3B);
            var clockThreeBytes = obj as Clock3B;
            if (clockThreeBytes != null && clockThreeBytes.Value != null && clockThreeBytes.Value.Date.HasValue)
            {
                // The time of day comes from the same DateTime, so it is whatever time part that
                // value carries.
                return new DeviceDateAndTime(clockThreeBytes.Value.Date.Value, clockThreeBytes.Value.Date.Value.TimeOfDay);
            }

            obj = this.Registers.GetReadRegister((byte)MSABaseRegisters.ClockMbus2B);
            var clockTwoBytes = obj as ClockMbus2B;
            if (clockTwoBytes != null)
            {
                if (clockTwoBytes.Value.HasValue && clockTwoBytes.Parameter != null && clockTwoBytes.Parameter.DataValue != null && clockTwoBytes.Parameter.DataValue.HasValue)
                {
                    return this.ToDeviceDateAndTime(clockTwoBytes.Parameter.DataValue);
                }
            }

            return null;
        }

        /// <summary>
        /// Pobiera rejestry wspierane przez licznik.
        /// </summary>
        /// <returns>Zwraca wszystkie możliwe rejestry wspierane przez licznik w postaci kolekcji rejestrów.</returns>
        protected override RegistersCollection GetRegisters()
        {
            return new RegistersCollection(this._softwareType, this.UnsupportedRegisters);
        }

        /// <summary>
        /// Dedykowana dekoduje wyniki odpowiedzi z licznika.
        /// </summary>
        /// <param name="frame">Ramka od urządzenia.</param>
        protected override void OnDecode(Frame frame)
        {
            // The status is updated first, so it is kept even when the frame turns out to carry an
            // application error below.
            if (this.ReadStatusWmbus.HasValue)
            {
                this.WmbusStatus = new WmbusOmsStatus(this.ReadStatusWmbus.Value);
            }

            // An application error stops processing before Registers.Decode, so no register is
            // updated from such a frame. ApplicationErrorCode stays set for a caller that catches
            // the exception.
            if (frame.ApplicationData is IApplicationErrorData)
            {
                this.ApplicationErrorCode = (ApplicationErrorCodes)((IApplicationErrorData)frame.ApplicationData).GeneralApplicationError.Value;
                // The message carries the decoded error code.
                throw new Exception(string.Format("application error occurred: {0}", this.ApplicationErrorCode));
            }

            // The alarm code is assigned only when the frame carries alarm data. A frame without
            // it leaves the previous code in place.
            if (frame.ApplicationData is IApplicationAlarmCodeData)
            {
                this.ApplicationAlarmCode = (AlarmCodes)((IApplicationAlarmCodeData)frame.ApplicationData).AlarmCode.Value;
            }

            this.Registers.Decode(frame);

            // Errors from register decoding are raised only here, after Decode has returned.
            if (this.Registers.HasError)
            {
                throw this.Registers.Error;
            }
        }

        /// <summary>
        /// Zwraca dostępne zdarzenia urządzenia.
        /// </summary>
        /// <returns>Zdarzenia licznika stworzone ze względu na rejestry w urządzeniu.</returns>
        protected override IEnumerable<EventTypes> OnGetAvailableEvents()
        {
            return DeviceEvents.StaticAvailableEvents;
        }

        /// <summary>
        /// Uzupełnia informacje o zdarzeniach w urządzeniu.
        /// </summary>
        /// <param name="readDate">Data odczytu.</param>
        /// <param name="collection">Lista zdarzeń.</param>
        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            base.OnGetEventsDetails(readDate, collection);

            // This runs only once a frame with alarm data has set the code. Each flag is tested
            // separately, so one code can raise several alarms.
            if (this.ApplicationAlarmCode != null)
            {
                // The alarm register is created if absent. It must implement
                // IEventTypeConfigurationProvider, or the cast throws.
                var eventConfigurationProvider = (IEventTypeConfigurationProvider)this.Registers.GetOrCreateRegister((byte)MSARegisters.Alarm);

                // Mapping: MagneticField to T04_Mbus, MinFlow to I08, MaxFlow to T02, ReverseFlow
                // to T03_Mbus, WaterLeakage to T01_Mbus, ProcessorReset to B09, Autotest to B13.
                // Every alarm found is marked both current and occurred.
                if ((this.ApplicationAlarmCode & AlarmCodes.MagneticField) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.T04_Mbus));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.MinFlow) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.I08));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.MaxFlow) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.T02));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.ReverseFlow) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.T03_Mbus));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.WaterLeakage) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.T01_Mbus));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.ProcessorReset) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.B09));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }

                if ((this.ApplicationAlarmCode & AlarmCodes.Autotest) > (AlarmCodes)0)
                {
                    var evt = collection.GetOrCreateAlarm(eventConfigurationProvider.EventConfiguration(EventTypes.B13));
                    evt.IsCurrent = true;
                    evt.Occurred = true;
                }
            }
        }

        /// <summary>
        /// Pobiera odczyty logged z urządzenia.
        /// </summary>
        /// <param name="readDate">Data odczytu.</param>
        /// <param name="isSureReading">Informator czy odczyt wykonany jest dla silnych rejestrów.</param>
        /// <returns>Kolekcja logged odczytów z urządzenia.</returns>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            var reads = new Dictionary<DateTime, ReadData>();
            // The fill order matters, because FillDictionary lets a later source overwrite an
            // earlier one with the same date.
            if (this.Registers.MemoryVolumeProfile != null && this.Registers.MemoryVolumeProfile.Value != null)
            {
                FillDictionary(reads, this.Registers.MemoryVolumeProfile.Value);
            }

            if (this.Registers.DifProfiles != null)
            {
                foreach (var difProfile in this.Registers.DifProfiles)
                {
                    if (!difProfile.HasError && difProfile.Value != null)
                    {
                        FillDictionary(reads, difProfile.Value);
                    }
                }
            }

            if (this.Registers.ApaProfile != null && !this.Registers.ApaProfile.HasError && this.Registers.ApaProfile.Value != null)
            {
                FillDictionary(reads, this.Registers.ApaProfile.Value);
            }

            // Only the profile reads collected so far get the flag here. The EnergyConsumption
            // reads merged below receive isSureReading through GetReads instead.
            foreach (var read in reads)
            {
                read.Value.SureReading = isSureReading;
            }

            // The cast throws InvalidCastException if the register under this number is of another
            // type. A missing register gives null, which skips the EnergyConsumption1 reads.
            var ec = (EnergyConsumption1)this.Registers.GetReadRegister((byte)CALVIVORegisters.EnergyConsumption1);
            if (ec != null)
            {
                var ecOamReads = ec.GetReads(readDate, isSureReading);
                if (ecOamReads != null)
                {
                    // Do it in dictionary reads from all registers (for example from eneryg profile)
                    foreach (var read in ecOamReads)
                    {
                        // A consumption read on a date already present is merged into the existing
                        // entry by appending its parameters and events. The profile values on that
                        // date are kept, not replaced.
                        if (reads.ContainsKey(read.ReadDate))
                        {
                            if (read.Parameters != null && read.Parameters.Any())
                            {
                                reads[read.ReadDate].Parameters.AddRange(read.Parameters);
                            }

                            if (read.Events != null && read.Events.Any())
                            {
                                reads[read.ReadDate].Events.AddRange(read.Events);
                            }
                        }
                        else
                        {
                            reads.Add(read.ReadDate, read);
                        }
                    }
                }
            }

            // EnergyConsumptionX registers are collected whether or not EnergyConsumption1 was
            // read. A read on a date already present is merged into the existing entry, as above.
            foreach (var energyConsumption in this.Registers.GetReadRegisters(r => r is EnergyConsumptionX).Cast<EnergyConsumptionX>())
            {
                var ecReads = energyConsumption.GetReads(readDate, isSureReading);
                if (ecReads != null)
                {
                    foreach (var read in ecReads)
                    {
                        if (reads.ContainsKey(read.ReadDate))
                        {
                            if (read.Parameters != null && read.Parameters.Any())
                            {
                                reads[read.ReadDate].Parameters.AddRange(read.Parameters);
                            }

                            if (read.Events != null && read.Events.Any())
                            {
                                reads[read.ReadDate].Events.AddRange(read.Events);
                            }
                        }
                        else
                        {
                            reads.Add(read.ReadDate, read);
                        }
                    }
                }
            }

            // No sorting by date is applied here.
            return reads.Values.ToArray();
        }

        /// <summary>
        /// Wypełnia słownik przekazanymi odczytami.
        /// </summary>
        /// <param name="result">Słownik z odczytami bez duplikacji kluczy.</param>
        /// <param name="reads">Odczyty do dodania ze wzgledu na unikalność kluczy.</param>
        private void FillDictionary(Dictionary<DateTime, ReadData> result, IList<ReadData> reads)
        {
            for (int i = 0; i < reads.Count; i++)
            {
                var item = reads[i];

                if (item.Type == ReadTypes.WaterProfile)
                {
                    if (item.ReadDate.Second == 0)
                    {
                        // Profile reads stamped exactly on a minute boundary are moved to the last
                        // second of that minute, unless the minute is also zero. For example,
                        // 10:15:00 becomes 10:15:59, while 10:00:00 keeps its date. The moved date
                        // becomes the dictionary key, so two reads that land on the same shifted
                        // date collapse into one.
                        item.ReadDate = item.ReadDate.Minute == 0 ? item.ReadDate.AddSeconds(0) : item.ReadDate.AddSeconds(59);
                    }
                }

                // Assigning through the indexer replaces any earlier read with the same date. When
                // dates are equal, the source filled last wins: ApaProfile over DifProfiles over
                // MemoryVolumeProfile.
                result[item.ReadDate] = item;
            }
        }

        /// <summary>
        /// The date is kept only when HasDate is set, and the time of day only when HasTimeOfDay is
        /// set; both come from the same Value. A null input gives null.
        /// </summary>
        private DeviceDateAndTime ToDeviceDateAndTime(DateAndTimeTypeBase value)
        {
            if (value == null)
            {
                return null;
            }

            DateTime? dt = value.HasDate && value.Value.HasValue
                              ? value.Value
                              : (DateTime?)null;

            TimeSpan? tm = value.HasTimeOfDay && value.Value.HasValue
                               ? value.Value.Value.TimeOfDay
                               : (TimeSpan?)null;

            return new DeviceDateAndTime(dt, tm);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD1 (OMS Data - Long Header).
        /// </summary>
        /// <param name="applicationSelect">Aplication select</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd1AppReset(byte applicationSelect)
        {
            return WmbusFrameHelper.CreateFrameSnd1UdAppReset(this, this.GetAcc(), applicationSelect, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD2 (OMS Data - Long Header).
        /// </summary>
        /// <param name="applicationSelect">Aplication select</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd2AppReset(byte applicationSelect)
        {
            return WmbusFrameHelper.CreateFrameSndUd2AppReset(this, this.GetAcc(), applicationSelect, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SNDUD1 (OMS Data - Long Header) bootloader weryfikacji.
        /// </summary>
        /// <param name="accessCode">Access code.</param>
        /// <param name="pageNumber">Page number.</param>
        /// <param name="pageData">Page data.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameBootloaderVerification(byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            // CI 0xB1 requests verification of the page only; 0xB0 below writes the page and then
            // verifies it.
            return this.GetFrameBootloader(CiFieldTypes.ManufacturerSpecyfic_0xB1, this.GetAcc(), accessCode, pageNumber, pageData);
        }

        /// <summary>
        /// Pobiera ramkę SNDUD1 (OMS Data - Long Header) bootloader zapis i weryfikacji.
        /// </summary>
        /// <param name="accessCode">Access code.</param>
        /// <param name="pageNumber">Page number.</param>
        /// <param name="pageData">Page data.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameBootloaderWriteAndVerification(byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            return this.GetFrameBootloader(CiFieldTypes.ManufacturerSpecyfic_0xB0, this.GetAcc(), accessCode, pageNumber, pageData);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD1 (OMS Data - Long Header) ustawienia czasu synchronizacji w urządzeniu.
        /// </summary>
        /// <param name="tcField">Rodzaj ramki synchronizacji.</param>
        /// <param name="systemClock">Pole systemClock.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd1ClockSync(TcFields tcField, SystemClock systemClock)
        {
            return WmbusFrameHelper.CreateFrameSndUd1ClockSync(this, this.GetAcc(), tcField, systemClock, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD1 (OMS Data - Long Header) ustawienia zegara w urządzeniu.
        /// </summary>
        /// <param name="systemClock">Pole systemClock.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd1SetClock(SystemClock systemClock)
        {
            // Setting the clock is the clock-sync frame with TcFields.SetTime.
            return this.GetFrameSndUd1ClockSync(TcFields.SetTime, systemClock);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD2 (OMS Data - Long Header) ustawienia czasu synchronizacji w urządzeniu.
        /// </summary>
        /// <param name="tcField">Rodzaj ramki synchronizacji.</param>
        /// <param name="systemClock">Pole systemClock.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd2ClockSync(TcFields tcField, SystemClock systemClock)
        {
            return WmbusFrameHelper.CreateFrameSndUd2ClockSync(this, this.GetAcc(), tcField, systemClock, this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD2 (OMS Data - Long Header) ustawienia zegara w urządzeniu.
        /// </summary>
        /// <param name="systemClock">Pole systemClock.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd2SetClock(SystemClock systemClock)
        {
            return this.GetFrameSndUd2ClockSync(TcFields.SetTime, systemClock);
        }

        /// <summary>
        /// Pobiera ramkę zezwolenia na wysłanie alarmów.
        /// </summary>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameReqUd1()
        {
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, this.GetAcc(), this.CryptoEngine, this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę REQ_UD2 (ReadRequest OMS Data - Long Header).
        /// </summary>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameReqUd2ReadRequest()
        {
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(
                        this,
                        CiFieldTypes.TransportLayerToDevice_0x80,
                        this.GetAcc(),
                        null,
                        this.CryptoEngine,
                        this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę NKE. Po wysłaniu tej ramy licznik daje potwierdzenie (ACK), że potraktował komunikację jako komunikację do niego, jeśli chodzi o wireless mbus mode T1.
        /// </summary>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndNke()
        {
            return WmbusFrameHelper.CreateFrameSndNke(this, this.GetAcc(), this.CryptoEngine, AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD1 ustawienia (OMS Data - Long Header) rejestów które można zapisywać.
        /// </summary>
        /// <param name="numbersOfRegistersToWrite">Numery rejestrów do zapisania.</param>
        /// <param name="numbersOfRegistersToSelectForReadout">Numery rejestrów od selekcji do odczytu.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd1ToWrite(IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            // Both lists are resolved into concrete lists first. An unknown or read-only register
            // therefore throws here, before any frame is built.
            IEnumerable<Parameter> parametersToWrite = this.GetParametersToWrite(numbersOfRegistersToWrite);
            IEnumerable<Parameter> parametersToSelectForReadout = this.GetParametersToSelectForReadout(numbersOfRegistersToSelectForReadout);

            return this.GetFrameSndUd1ToWrite(parametersToWrite, parametersToSelectForReadout);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD2 ustawienia (OMS Data - Long Header) rejestów które można zapisywać.
        /// </summary>
        /// <param name="numbersOfRegistersToWrite">Numery rejestrów do zapisania.</param>
        /// <param name="numbersOfRegistersToSelectForReadout">Numery rejestrów od selekcji do odczytu.</param>
        /// <returns>Ramka wysłania danych.</returns>
        public Frame GetFrameSndUd2ToWrite(IEnumerable<byte> numbersOfRegistersToWrite, IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            IEnumerable<Parameter> parametersToWrite = this.GetParametersToWrite(numbersOfRegistersToWrite);
            IEnumerable<Parameter> parametersToSelectForReadout = this.GetParametersToSelectForReadout(numbersOfRegistersToSelectForReadout);

            return this.GetFrameSndUd2ToWrite(parametersToWrite, parametersToSelectForReadout);
        }

        protected override Alphanumeric GetParameterMeterFabricalNumber()
        {
            var meterFabricalNumberRegister = this.Registers.GetReadRegister((byte)MSABaseRegisters.IdentificationNo) as IdentificationNo;
            if (meterFabricalNumberRegister == null)
            {
                return null;
            }

            // InvariantCulture keeps the serial free of culture-specific formatting. A register
            // that is missing or of another type gives null above.
            var serial = meterFabricalNumberRegister.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return new Alphanumeric(ParameterTypes.D01_RadioSerialNo, serial, "1");
        }

        /// <summary>
        /// Pobiera ramkę SND_UD2 ustawienia (OMS Data - Long Header) rejestów które można zapisywać.
        /// </summary>
        /// <param name="parametersToWrite">Parametry do zapisania.</param>
        /// <param name="parametersToSelectForReadout">Parametry wybrane od selekcji do odczytu.</param>
        /// <returns>Ramka wysłania danych.</returns>
        protected Frame GetFrameSndUd2ToWrite(
            IEnumerable<CALRIVAN.Communication.Protocols.Wmbus.Parameters.Parameter> parametersToWrite, 
            IEnumerable<CALRIVAN.Communication.Protocols.Wmbus.Parameters.Parameter> parametersToSelectForReadout)
        {
            return WmbusFrameHelper.CreateFrameSndUd2ToWrite(
                        this,
                        this.GetAcc(),
                        parametersToWrite,
                        parametersToSelectForReadout,
                        this.CryptoEngine,
                        this.AesKey);
        }

        /// <summary>
        /// Pobiera ramkę SND_UD1 ustawienia (OMS Data - Long Header) rejestów które można zapisywać.
        /// </summary>
        /// <param name="parametersToWrite">Parametry do zapisania.</param>
        /// <param name="parametersToSelectForReadout">Parametry wybrane od selekcji do odczytu.</param>
        /// <returns>Ramka wysłania danych.</returns>
        protected Frame GetFrameSndUd1ToWrite(
            IEnumerable<CALRIVAN.Communication.Protocols.Wmbus.Parameters.Parameter> parametersToWrite,
            IEnumerable<CALRIVAN.Communication.Protocols.Wmbus.Parameters.Parameter> parametersToSelectForReadout)
        {
            return WmbusFrameHelper.CreateFrameSndUd1ToWrite(
                        this,
                        this.GetAcc(),
                        parametersToWrite,
                        parametersToSelectForReadout,
                        this.CryptoEngine,
                        this.AesKey);
        }

        private Frame GetFrameBootloader(CiFieldTypes ciField, byte acc, byte[] accessCode, byte pageNumber, byte[] pageData)
        {
            if (pageData == null)
            {
                throw new ArgumentNullException("pageData");
            }

            // A bootloader page must be exactly 128 bytes. Null and any other length are rejected
            // before a frame is built. accessCode is not checked here.
            if (pageData.Length != 128)
            {
                throw new ArgumentException("value length must be equal to 128", "pageData");
            }

            // Bootloader frames always use sequence number 0 and the device's encryption mode,
            // with its current key and crypto engine.
            var applicationData = new BootloaderApplicationData(
                                        ciField: ciField,
                                        aField: this.AField,
                                        hw: this.Hw,
                                        sw: this.Sw,
                                        manufacturerCode: this.ManufacturerCode,
                                        acc: acc,
                                        sqn: 0,
                                        configurationField: new ConfigurationField
                                        {
                                            EncryptionMode = this.EncryptionMode
                                        },
                                        cryptoEngine: this.CryptoEngine,
                                        aesKey: this.AesKey,
                                        accessCode: accessCode,
                                        pageNumber: pageNumber,
                                        pageData: pageData);

            // isBootloader marks this SND_UD1 frame as carrying a firmware page.
            return new CALRIVAN.Communication.Protocols.Wmbus.Oms.FrameSndUd1(
                                                                    aField: this.AField,
                                                                    hw: this.Hw,
                                                                    sw: this.Sw,
                                                                    manufacturerCode: this.ManufacturerCode,
                                                                    applicationData: applicationData,
                                                                    isBootloader: true);
        }

        /// <summary>
        /// A null list gives null rather than an empty list. Any read-only register throws
        /// AtRegisterIsReadOnlyException and aborts the whole request.
        /// </summary>
        private IEnumerable<Parameter> GetParametersToWrite(IEnumerable<byte> numbersOfRegistersToWrite)
        {
            if (numbersOfRegistersToWrite != null)
            {
                return this.GetParameters(
                    numbersOfRegistersToWrite,
                    r =>
                    {
                        if (r.IsReadOnly)
                        {
                            throw new AtRegisterIsReadOnlyException(r.Number);
                        }

                        return true;
                    });
            }

            return null;
        }

        /// <summary>
        /// A null list gives null. Every register found is accepted, including read-only ones.
        /// </summary>
        private IEnumerable<Parameter> GetParametersToSelectForReadout(IEnumerable<byte> numbersOfRegistersToSelectForReadout)
        {
            if (numbersOfRegistersToSelectForReadout != null)
            {
                return this.GetParameters(
                                    numbersOfRegistersToSelectForReadout,
                                    r => true);
            }

            return null;
        }

        private IList<Parameter> GetParameters(IEnumerable<byte> numbers, Func<Communication.Registers.IRegister, bool> validate)
        {
            var result = new List<Parameter>();

            foreach (var number in numbers)
            {
                // The register is created if missing. A null result means the number is unknown
                // and throws RegisterNotFound. Duplicate numbers are not removed, so the same
                // parameter can be added more than once.
                var register = (IWmbusRegister)this.Registers.GetOrCreateRegister(number);
                if (register == null)
                {
                    throw new AtException(AtErrorCodes.RegisterNotFound);
                }

                if (validate(register))
                {
                    // The validators shown either accept or throw; a false return would leave the
                    // register out without an error.
                    result.Add(register.Parameter);
                }
            }

            return result;
        }
        #endregion
    }
}
