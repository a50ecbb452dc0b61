/*
 * Models the Ceris wM-Bus terminal on top of the E_ITN_30_6 device: it fixes its hardware,
 * software, manufacturer and encryption identity, decodes incoming frames into the register
 * collection and builds outgoing command frames. OnDecode first undoes the manufacturer-specific
 * encryption for software versions 40 and 38, rebuilds a plain OMS frame and passes it to
 * RegistersCollection.Decode. The date, read and event methods then work from the registers that
 * decoding filled. Outgoing SND-UD frames go through GetFrame, which wraps a ManufacturerSpecific
 * parameter in a long-header application layer built with the device's crypto engine and key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Checksum;
using Apt.Utils.Checksum;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Reads;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Reads;
using AT.Prototypes;
using Apt.Utils;
using Frame = AT.Communication.Protocols.Wmbus.Oms.Frame;
using ParameterDateTime = AT.Models.Parameters.DateTime;
using LongHeaderApplicationData = AT.Communication.Protocols.Wmbus.Oms.ApplicationData.LongHeaderApplicationData;
using ShortHeaderApplicationData = AT.Communication.Protocols.Wmbus.ApplicationData.ShortHeaderApplicationData;
using Basic = AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.Basic;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    public class Device : E_ITN_30_6.Device
    {
        #region Fields

        /// <summary>
        /// Shared by all instances and filled by SupportedSw on its first read.
        /// </summary>
        private static HashSet<byte> _supportedSw;

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes the same storage as DeviceBase.Model, only typed as the Ceris model.
        /// </summary>
        public new AT.Models.Devices.Models.Ceris Model
        {
            get { return (AT.Models.Devices.Models.Ceris)((DeviceBase)this).Model; }
            set { ((DeviceBase)this).Model = value; }
        }

        /// <summary>
        /// Sets Model after base construction, so every new device starts as the Ceris model.
        /// </summary>
        public Device(CryptoEngineBase cryptoEngine, byte[] cryptographicKey) : base(cryptoEngine, cryptographicKey)
        {
            Model = AT.Models.Devices.Models.Ceris.Ceris;
        }

        /// <summary>
        /// Returns null when the ConfigRead register holds no Configuration value, for example
        /// before a configuration read has been decoded.
        /// </summary>
        public Registers.Data.Configuration Configuration
        {
            get { return Registers.GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.ConfigRead).ValueObject as Registers.Data.Configuration; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the base method and lists every value of the Ceris model enum.
        /// </summary>
        public new AT.Models.Devices.Models.Ceris[] GetAvailableModels()
        {
            return EnumExtension.GetValues<AT.Models.Devices.Models.Ceris>().ToArray();
        }

        #endregion

        #region Overrides of DeviceBase

        public override byte Hw
        {
            // Fixed hardware version 8, written into both headers of every frame GetFrame builds.
            get { return 8; }
        }

        /// <summary>
        /// OnDecode decrypts manufacturer data only for versions 40 and 38; the other versions here
        /// are decoded as clear text.
        /// </summary>
        public override IEnumerable<byte> SupportedSw
        {
            get
            {
                return _supportedSw ??
                       (_supportedSw = new HashSet<byte>
                       {
                           39, 40,
                           37, 38,
                           32, 33
                       });
            }
        }

        public override string ManufacturerCode
        {
            // Used in both the link header and the long application header of outgoing frames.
            get { return "APT"; }
        }

        public override bool MFieldCodingBit
        {
            get { return false; }
        }

        public override EncryptionModes EncryptionMode
        {
            // Copied into the configuration field of every frame GetFrame builds.
            get { return EncryptionModes.AesCbcVZmienny; }
        }
         
        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.Ceris; }
        }

        /// <summary>
        /// Order matters: decryption replaces frame first, and the short-header rewrap and register
        /// decoding then read the replaced frame.
        /// </summary>
        protected override void OnDecode(Protocols.Wmbus.Frame frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");

            #region Decrypt manufacturer specific

            // Without a key only the clear-text versions can be decoded; versions 40 and 38 fail
            // here before any decryption is tried.
            if (AesKey == null)
            {
                // clear text (SW 39 / 37 / 32 / 33)
                if (frame.Header.Sw == 40 || frame.Header.Sw == 38)
                    throw new Exception("AesKey is needed for proper decode");
            }

            if (frame.Header.Sw == 40 || frame.Header.Sw == 38)
            {
                var manufacturerHeaderApplicationData = frame.ApplicationData as ManufacturerHeaderApplicationData;

                // Any other application-data type skips decryption and goes straight to register
                // decoding.
                if (manufacturerHeaderApplicationData != null)
                {
                    // Index 0 of the manufacturer data is left out. For version 40 the last two
                    // bytes are also kept out of decryption, so 35 bytes leave 34 and 32 are
                    // decrypted; for version 38 all remaining bytes are decrypted, so 33 bytes
                    // give 32.
                    var manufacturerSpecificData = manufacturerHeaderApplicationData.ManufacturerData.GetSubArray(1, manufacturerHeaderApplicationData.ManufacturerData.Length - 1);
                    // odcięcie CRC z tyłu i zebranie danych do decyfracji
                    var dataForDecrypt = manufacturerSpecificData.GetSubArray(0, manufacturerSpecificData.Length - (frame.Header.Sw == 38 ? 0 : 2)); // przy sw=38 nie ma CRC (Odpowie na Cnot bez CRC w zafarmerze na RF)

                    // Decryption does not detect a wrong key by itself; only the CRC checks below
                    // reject it.
                    var decrupted = CryptoEngine.Decrypt(dataForDecrypt, AesKey, new byte[16]);
                    var decryptedOmsFrame = decrupted;
                    if (frame.Header.Sw != 38)
                    {
                        // For version 40 the first two decrypted bytes are mask bytes, not frame
                        // data.
                        var kluczKodujacy0 = decrupted[0];
                        var kluczKodujacy1 = decrupted[1];
                        // XORs the two trailing bytes that were not decrypted with the mask bytes
                        // to recover the plain CRC.
                        var wStopkaONarzucona = new[] { (byte)(manufacturerSpecificData[manufacturerSpecificData.Length - 2] ^ kluczKodujacy0), (byte)(manufacturerSpecificData[manufacturerSpecificData.Length - 1] ^ kluczKodujacy1) };
                        var decryptedDataToCrc = decrupted.GetSubArray(2, decrupted.Length - 2); // Bierzemy wszystko oprócz pierwszych dwóch bajtów
                        decryptedOmsFrame = decryptedDataToCrc.Merge(wStopkaONarzucona); // a w stopie ramki mamy CRC narzucone naszym bajtami kodującymi. Trzeba je zdjąć i z nowo powstałej tablicy powinniśmy mieć wektor inicjalizacyjny + CRC.
                        // Bierzemy dane + 2 pierwsze bajty które stracimy po zdjęciu crc. Na tych danych liczymy crc i sprawdzamy poprawność .
                        // !!! Proszę nie mylić z wektorem inicjalizacyjnym !!! -> kluczKodujacy0 i kluczKodujacy1
                        var decryptedData = decryptedDataToCrc.Merge(new[] { kluczKodujacy0, kluczKodujacy1 });
                        var crc = new Crc16Wmbus();
                        // The CRC is checked over the frame bytes followed by the mask bytes; a
                        // mismatch is reported as a wrong encryption key.
                        if (!crc.CheckCrc(decryptedData))
                            throw new AtException(AtErrorCodes.InvalidEncryptionKey);
                    }
                    else
                    {
                        // SW=38 Proteus3 nie ma CRC (Odpowie na Cnot bez CRC w zafarmerze na RF)
                        var crc = new Crc16Wmbus().CalculateCrc(decrupted, 2, 14);
                        // For version 38, a CRC computed over the decrypted bytes selected by the
                        // arguments 2 and 14 must equal bytes 0 and 1. The whole decrypted block,
                        // those two bytes included, is then copied into the frame.
                        if (decrupted[0] != crc[0] || decrupted[1] != crc[1])
                            throw new AtException(AtErrorCodes.InvalidEncryptionKey);
                    }
                    // Budujemy ramke od nowa żeby prawidłowo zdekodować dane, ustawić m-bity etc.
                    var encodedData = frame.GetEncodedData(false).ToArray();
                    // Overlays the decrypted bytes on the frame's own encoded bytes from offset
                    // 11, keeping the first 11 bytes. The rebuilt Oms.Frame gets no crypto engine
                    // or key and false as its CRC flag, and its application data is then decoded.
                    Array.Copy(decryptedOmsFrame, 0, encodedData, 11, decryptedOmsFrame.Length);
                    frame = new Frame(encodedData, null, null, false);
                    frame.DecodeApplicationData();
                }
            }

            #endregion

            // A short-header frame that is not already an Oms.Frame is rebuilt as one with the
            // device's crypto engine and key, keeping its CRC flag, and its application data is
            // decoded again.
            if (frame.ApplicationData is ShortHeaderApplicationData && !(frame is Frame))
            {
                frame = new Frame(frame.EncodedData, CryptoEngine, AesKey, frame.HasCrc);
                frame.DecodeApplicationData();
            }
            ((RegistersCollection)Registers).Decode(frame);

            // Any error recorded during decoding is rethrown here, once decoding has finished.
            if (Registers.HasError)
                throw Registers.Error;
        }

        /// <summary>
        /// OnDecode casts Registers back to this collection type, so returning another type would
        /// make that cast fail.
        /// </summary>
        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            return new RegistersCollection();
        }

        internal Protocols.Wmbus.Frame GetWriteConfigFrame()
        {
            // The payload comes from the ConfigRead register, so a configuration must have been
            // read or assigned before writing.
            var register = Registers.GetOrCreateRegister((byte)MelmerelAndCerisRegisterCodes.ConfigRead);

            if (register.ValueObject == null)
                throw new InvalidOperationException("No configuration to write");

            ((Registers.Configuration)register).Encode(((Registers.Configuration)register).Value);
            // The register's Data is re-encoded from its current Value first, so changes made to
            // Value are sent. The ManufacturerSpecific constructor puts the operation byte 0xB3 in
            // front of that data.
            return GetFrame(new WmbusParameters.ManufacturerSpecific((OperationCodes)0xB3, register.Data), CFieldTypes.SndUd1, CiFieldTypes.TransportLayerToDevice_0x80);
        }

        internal Protocols.Wmbus.Frame GetSleepFrame(byte numberOfCycles, bool sleepTillEndOfDay, DateTime? timeToSet)
        {
            // ManufacturerSpecific packs the cycle count into the low seven bits and the
            // end-of-day flag into the top bit.
            return GetFrame(new WmbusParameters.ManufacturerSpecific(numberOfCycles, sleepTillEndOfDay, timeToSet), CFieldTypes.SndUd1, CiFieldTypes.TransportLayerToDevice_0x80);
        }

        internal Protocols.Wmbus.Frame GetSndUd1Frame(OperationCodes operation, DateTime? timeToSet = null)
        {
            // ConfigWrite is the only operation sent with CI field 0x5B; every other operation
            // uses 0x80.
            return GetFrame(new WmbusParameters.ManufacturerSpecific(operation, timeToSet), CFieldTypes.SndUd1, operation == OperationCodes.ConfigWrite ? CiFieldTypes.CMDToDevice12Bytes_0x5B : CiFieldTypes.TransportLayerToDevice_0x80);
        }

        internal Protocols.Wmbus.Frame GetSndUd2Frame(OperationCodes operation, DateTime? timeToSet = null)
        {
            return GetFrame(new WmbusParameters.ManufacturerSpecific(operation, timeToSet), CFieldTypes.SndUd2, CiFieldTypes.TransportLayerToDevice_0x80);
        }

        /// <summary>
        /// Unlike the SND-UD builders, the REQ-UD and SND-NKE frames come from WmbusFrameHelper
        /// rather than GetFrame.
        /// </summary>
        internal Protocols.Wmbus.Frame GetReqUd1Frame()
        {
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, GetAcc(), CryptoEngine, AesKey);
        }

        internal Protocols.Wmbus.Frame GetReqUd2Frame()
        {
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.TransportLayerToDevice_0x80, GetAcc(), null, CryptoEngine, AesKey);
        }

        internal Protocols.Wmbus.Frame GetSndNkeFrame()
        {
            // The SND-NKE frame is created with null for both the crypto engine and the key.
            return WmbusFrameHelper.CreateFrameSndNke(this, GetAcc(), null, null);
        }

        /// <summary>
        /// Builds the link header and a long-header application layer from the C field, AField, Hw,
        /// Sw and ManufacturerCode. The single operation parameter is passed together with
        /// CryptoEngine and AesKey.
        /// </summary>
        private Protocols.Wmbus.Frame GetFrame(WmbusParameters.ManufacturerSpecific operation, CFieldTypes cField, CiFieldTypes ciField)
        {
            // The block count rounds the parameter length up to whole 16-byte blocks: 7 bytes give
            // 1 block, 16 give 1 and 17 give 2.
            return new Protocols.Wmbus.Frame(
                new Header((byte)cField, AField, Hw, Sw, ManufacturerCode, true),
                new LongHeaderApplicationData(
                    ciField,
                    AField,
                    Hw,
                    Sw,
                    ManufacturerCode, 
                    GetAcc(),
                    0,
                    new ConfigurationField
                    {
                        EncryptionMode = EncryptionMode,
                        NumberOfEncryptedBlocks = (byte)(operation.ParamLength / 16 + (operation.ParamLength % 16 > 0 ? 1 : 0)),
                    },
                    new AT.Communication.Protocols.Wmbus.Parameters.ParametersCollection(new[] { operation }),
                    CryptoEngine,
                    AesKey),
                true);
        }

        /// <summary>
        /// The first matching read register in collection order wins: a Basic or BasicSpontaneous
        /// register holding a Basic value, or a Date register holding a DateTime. Other registers
        /// are skipped, and when nothing matches the base result is used.
        /// </summary>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            foreach (var register in Registers.GetReadRegisters())
            {
                switch ((MelmerelAndCerisRegisterCodes)register.Number)
                {
                    case MelmerelAndCerisRegisterCodes.Basic:
                        if (register.ValueObject is Basic)
                        {
                            var basic = (Basic)register.ValueObject;
                            // Both the date and the time of day come from dataCzas.
                            return new DeviceDateAndTime(basic.dataCzas, basic.dataCzas.TimeOfDay);
                        }
                        continue;
                    case MelmerelAndCerisRegisterCodes.BasicSpontaneous:
                        if (register.ValueObject is Basic)
                        {
                            var basicSpontaneous = (Basic)register.ValueObject;
                            return new DeviceDateAndTime(basicSpontaneous.dataCzas, basicSpontaneous.dataCzas.TimeOfDay);
                        }
                        continue;
                    case MelmerelAndCerisRegisterCodes.Date:
                        if (register.ValueObject is DateTime)
                            return new DeviceDateAndTime((DateTime)register.ValueObject, ((DateTime)register.ValueObject).TimeOfDay);
                        continue;
                }
            }

            return base.GetDeviceDateTime();
        }

        /// <summary>
        /// Only the monthly DateHistory parameter of the base read is replaced; all other
        /// parameters pass through unchanged.
        /// </summary>
        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var instantRead = base.OnGetInstantRead(readDate);
            ParameterDateTime actionParameter = null;
            var oldParameterAction = instantRead.Parameters.FirstOrDefault(e => e.Type == AT.Models.Parameters.Types.DateHistory && e.BillingPeriodType == BillingPeriodType.Month);
            if (oldParameterAction != null)
            {
                // Proteus3/Ceris ma jedno origin billing na koniec poprzedniego miesiaca
                var billingPeriodTypeTime = ((ParameterDateTime)oldParameterAction).Value;
                // Moves the stored time to day 1 of the following month and keeps its time of day,
                // so a value in month M at 10:00 becomes day 1 of M+1 at 10:00. AddMonths rolls
                // December over into January.
                billingPeriodTypeTime = new DateTime(billingPeriodTypeTime.Year, billingPeriodTypeTime.Month, 1, billingPeriodTypeTime.Hour, billingPeriodTypeTime.Minute, billingPeriodTypeTime.Second).AddMonths(1);
                // When that start of month lies after ReadDate, it is stepped back one month, to
                // day 1 of M.
                billingPeriodTypeTime = billingPeriodTypeTime > instantRead.ReadDate ? billingPeriodTypeTime.AddMonths(-1) : billingPeriodTypeTime;
                // The replacement keeps the old parameter's device path, tariff and billing period
                // type.
                actionParameter = new ParameterDateTime(AT.Models.Parameters.Types.DateHistory, billingPeriodTypeTime, oldParameterAction.DevicePath, oldParameterAction.Tariff, oldParameterAction.BillingPeriodType.Value);
            }

            if (actionParameter != null)
            {
                // The replacement is appended, so it ends up after the other parameters.
                instantRead.Parameters.Remove(oldParameterAction);
                instantRead.Parameters.Add(actionParameter);
            }

            return instantRead;
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            // Logged reads come from the base only when a Basic register was read; otherwise the
            // list is empty and nothing is returned.
            var reads = Registers.GetReadRegisters().Any(register => register.Number == (byte)MelmerelAndCerisRegisterCodes.Basic) ? base.OnGetLoggedReads(readDate, isSureReading).ToList() : new List<ReadData>();
            // Holds the date of the previous hourly read, starting at readDate, so each hourly
            // read can be stepped back when it is not earlier than that date.
            var oldBillingPeriodTime = readDate;
            foreach (var read in reads)
            {
                ParameterDateTime actionParameter = null;
                var oldParameterAction = read.Parameters.FirstOrDefault(e => e.Type == AT.Models.Parameters.Types.DateHistory && e.BillingPeriodType == BillingPeriodType.Month);
                if (oldParameterAction != null)
                {
                    if (oldParameterAction.BillingPeriodType.HasValue)
                    {
                        // Proteus3/Ceris ma jedno origin billing na koniec poprzedniego miesiaca
                        var billingPeriodTypeTime = ((ParameterDateTime)oldParameterAction).Value;
                        billingPeriodTypeTime = new DateTime(billingPeriodTypeTime.Year, billingPeriodTypeTime.Month, 1, billingPeriodTypeTime.Hour, billingPeriodTypeTime.Minute, billingPeriodTypeTime.Second).AddMonths(1); //  Origin wskazuje koniec poprzedniego miesiąca więc trzeba przestawić o jeden do przodu tak żeby wskazywał na początek następnego
                       
                        if (read.Type == ReadTypes.Hourly)
                        {
                            // An hourly read gets a date one second before the shifted time plus
                            // one month. With a start of day 1 of M+1 at 00:00:00, ReadDate
                            // becomes the last second of M+1, and it is moved back one month if it
                            // is not earlier than the previous hourly date.
                            read.ReadDate = billingPeriodTypeTime.AddMonths(1).AddSeconds(-1);
                            read.ReadDate = read.ReadDate >= oldBillingPeriodTime ? read.ReadDate.AddMonths(-1) : read.ReadDate;
                            oldBillingPeriodTime = read.ReadDate;
                        }
                        // Non-hourly reads keep their ReadDate but still get the shifted
                        // parameter.
                        actionParameter = new ParameterDateTime(AT.Models.Parameters.Types.DateHistory, billingPeriodTypeTime, oldParameterAction.DevicePath, oldParameterAction.Tariff, oldParameterAction.BillingPeriodType.Value);
                    }
                }
                if (actionParameter != null)
                {
                    read.Parameters.Remove(oldParameterAction);
                    read.Parameters.Add(actionParameter);
                }
            }

            // Merges reads that share a ReadDate. The parameters of the second read with that
            // date, in list order, move into the current read, and that read's list is set to
            // null, which removes it from the result.
            foreach (var readData in reads.Where(e => e.Parameters != null && e.Parameters.Any()))
            {
                var secondRead = reads.Where(e => e.ReadDate == readData.ReadDate).Skip(1).FirstOrDefault();

                if (secondRead != null && secondRead != readData && secondRead.Parameters != null && secondRead.Parameters.Any())
                {
                    readData.Parameters.AddRange(secondRead.Parameters.ToList());
                    secondRead.Parameters.Clear();
                    secondRead.Parameters = null;
                }
            }
            // Only reads that still carry parameters are returned, so merged reads and reads with
            // empty parameter lists are dropped.
            return reads.Where(e => e.Parameters != null && e.Parameters.Any()).ToArray();
        }

        internal override IEnumerable<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
        {
            // The status is taken and cleared before the base call, so it is applied in this one
            // pass only.
            var readStatus = ReadStatusWmbus;
            ReadStatusWmbus = null;
            var events = base.GetEventsDetails(readDate, loggedReads);
            var eventCollection = events as AT.Events.EventsCollection;
            // Status alarms are added only when the base returns an EventsCollection and the
            // software version is 32.
            if (eventCollection != null)
            {
                // Jeśli w ramce rsp-ud od W-Mbus jest informacja o rozładowanej baterii
                // to ustawiamy wpis z początkiem awarii na teraz
                if (Sw == 32 && readStatus != null)
                {
                    // Each set flag creates or reuses an alarm and marks it as current and
                    // occurred; a clear flag adds nothing and leaves existing alarms as they are.
                    if (((StatusCodes)readStatus).HasFlag(StatusCodes.IsPowerLow))
                    {
                        var modificationEvent = eventCollection.GetOrCreateAlarm(global::AT.Models.Events.Types.BatteryLowCurrent, null);
                        modificationEvent.IsCurrent = true;
                        modificationEvent.Occurred = true;
                    }
                    // U Ceris jest nieobecne! Do użycia w EITN30v6
                    if (((StatusCodes)readStatus).HasFlag(StatusCodes.IsPermanentError))
                    {
                        var modificationEvent = eventCollection.GetOrCreateAlarm(global::AT.Models.Events.Types.CommonAlarmCurrent, null);
                        modificationEvent.IsCurrent = true;
                        modificationEvent.Occurred = true;
                    }
                    // W wersji Wmbus sygnalizacja zerwania plomby jest w osobnym bajcie statusu.
                    var melmerelStatus = (MelmerelStatus)readStatus;
                    // The same status value is read again as MelmerelStatus to test SealStatus.
                    if (melmerelStatus.HasFlag(MelmerelStatus.SealStatus))
                    {
                        var modificationEvent = eventCollection.GetOrCreateAlarm(global::AT.Models.Events.Types.SealAlarmCurrent, null);
                        modificationEvent.IsCurrent = true;
                        modificationEvent.Occurred = true;
                    }
                }

            }
            return events;
        }
        #endregion
    }
}
