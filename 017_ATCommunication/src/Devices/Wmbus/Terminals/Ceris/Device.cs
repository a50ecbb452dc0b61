/*
 * Handles one wireless M-Bus terminal type on top of the E_ITN_30_6 device: it decodes received
 * frames into registers and builds outgoing command frames. OnDecode first decrypts and CRC-checks
 * the manufacturer payload of software versions 0x28 and 0x26. It writes the plaintext back into a
 * copy of the frame and re-parses that copy as an OMS frame, then the registers collection decodes
 * it and any error it records is rethrown. The read overrides adjust what the base builds from
 * those registers: they move daily first-log dates to month starts and merge logged reads that
 * share a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Enums;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.WmbusParameters;
using AT.Communication.Exceptions;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Wmbus.Oms.ApplicationData;
using AT.Communication.Protocols.Wmbus.Parameters;
using AT.Communication.Reads;
using AT.Communication.Registers;
using AT.Events;
using AT.Models.Events;
using Apt.Utils.Conversion;
using AT.Checksum;
using Apt.Utils.Checksum;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus.Terminals.Ceris
{
    using Models = AT.Models.Devices.Models;
    using Parameters = AT.Models.Parameters;

    public class Device : E_ITN_30_6.Device
    {
        #region Properties

        #region public Models.Ceris Model

        /// <summary>
        /// Hides the base Model with a Models.Ceris view; the getter casts whatever the base holds
        /// and the setter stores straight into it.
        /// </summary>
        public new Models.Ceris Model
        {
            get { return (Models.Ceris)base.Model; }
            set { base.Model = value; }
        }

        #endregion
        #region public Registers.Data.Configuration Configuration

        /// <summary>
        /// Looks up register 163 with GetOrCreateRegister and yields null whenever its value is not
        /// a Configuration object, such as before one has been decoded.
        /// </summary>
        public Registers.Data.Configuration Configuration
        {
            get { return this.Registers.GetOrCreateRegister(163).ValueObject as Registers.Data.Configuration; }
        }

        #endregion

        public override Byte Hw
        {
            get { return 0x08; }
        }

        private static HashSet<Byte> _supportedSw;
        public override IEnumerable<Byte> SupportedSw
        {
            get
            {
                return _supportedSw
                    ?? (_supportedSw = new HashSet<Byte>
                    {
                        0x27,
                        0x28,
                        0x25,
                        0x26,
                        0x20,
                        0x21
                    });
            }
        }

        public override String ManufacturerCode
        {
            get { return "APT"; }
        }

        public override Boolean MFieldCodingBit
        {
            get { return false; }
        }

        public override EncryptionModes EncryptionMode
        {
            get { return EncryptionModes.AesCbcVZmienny; }
        }
        public override AT.Models.Devices.Types Type
        {
            get { return AT.Models.Devices.Types.Ceris; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Every new device starts as the Ritm1 model; assign Model afterwards to pick another.
        /// </summary>
        public Device(Prototypes.CryptoEngineBase cryptoEngine, Byte[] cryptographicKey)
            : base(cryptoEngine, cryptographicKey)
        {
            this.Model = global::AT.Models.Devices.Models.Ceris.Ritm1;
        }

        #endregion

        #region Methods

        #region public Models.Ceris[] GetAvailableModels()

        public Models.Ceris[] GetAvailableModels()
        {
            return EnumExtension.GetValues<Models.Ceris>().ToArray();
        }

        #endregion

        protected override void OnDecode(Frame frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");

            // Of the supported versions only 0x28 and 0x26 carry an encrypted payload, so a
            // missing key is fatal for them alone and other frames decode without one.
            if (this.AesKey == null)
            {
                if (frame.Header.Sw == 0x28 || frame.Header.Sw == 0x26)
                    throw new Exception("AesKey is needed for proper decode");
            }

            if (frame.Header.Sw == 0x28 || frame.Header.Sw == 0x26)
            {
                var manufacturerApplicationData = frame.ApplicationData as ManufacturerHeaderApplicationData;
                // Frames of these versions whose application data has no manufacturer header skip
                // decryption and go on unchanged.
                if (manufacturerApplicationData != null)
                {
                    // The first manufacturer byte is left out; for version 0x28 the last two bytes
                    // stay outside the encrypted part as well, while 0x26 decrypts everything
                    // after that first byte.
                    var manufacturerEncryptedData = manufacturerApplicationData.ManufacturerData.GetSubArray(1,
                        manufacturerApplicationData.ManufacturerData.Length - 1);

                    var encryptedBytes = manufacturerEncryptedData.GetSubArray(0, manufacturerEncryptedData.Length - (frame.Header.Sw == 0x26 ? 0 : 2));
                    var decryptedBytes = this.CryptoEngine.Decrypt(encryptedBytes, this.AesKey, new Byte[16]);


                    var result = decryptedBytes;

                    if (frame.Header.Sw != 0x26)
                    {
                        // After decryption, version 0x28 holds two CRC bytes followed by data. The
                        // plaintext trailer is rebuilt by XOR of each of the two trailing bytes
                        // with the matching CRC byte, e.g. trailing 0x5A with crcA 0x0F gives
                        // 0x55, and it is appended after the data.
                        var crcA = decryptedBytes[0];
                        var crcB = decryptedBytes[1];

                        var calculatedCrcBytes = new Byte[] { (Byte)(manufacturerEncryptedData[manufacturerEncryptedData.Length - 2] ^ crcA), (Byte)(manufacturerEncryptedData[manufacturerEncryptedData.Length - 1] ^ crcB) };
                        var decodedData = decryptedBytes.GetSubArray(2, decryptedBytes.Length - 2);
                        result = decodedData.Merge(calculatedCrcBytes);

                        // The CRC is checked over the data followed by its two stored CRC bytes; a
                        // mismatch is reported as an invalid key because a wrong key turns the
                        // whole block into noise.
                        var merged = decodedData.Merge(new[] { crcA, crcB });

                        var crc = new Crc16Wmbus();
                        if (!crc.CheckCrc(merged))
                            throw new AtException(Exceptions.AtErrorCodes.InvalidEncryptionKey);
                    }
                    else //SW == 0x26
                    {
                        // Version 0x26 keeps its CRC in the first two decrypted bytes and compares
                        // them with CalculateCrc(decryptedBytes, 2, 14); the decrypted bytes are
                        // then used as they are, CRC included.
                        var calcCrc = new Crc16Wmbus().CalculateCrc(decryptedBytes, 2, 14);

                        if (decryptedBytes[0] != calcCrc[0] || decryptedBytes[1] != calcCrc[1])
                            throw new AtException(Exceptions.AtErrorCodes.InvalidEncryptionKey);
                    }

                    // The plaintext overwrites the frame's encoded bytes from offset 11 on, and
                    // the copy is parsed as an OMS frame without crypto engine or key since it is
                    // already decrypted.
                    var fullResult = frame.GetEncodedData(false).ToArray();
                    Array.Copy(result, 0, fullResult, 11, result.Length);

                    frame = new Protocols.Wmbus.Oms.Frame(fullResult, null, null, false);
                    frame.DecodeApplicationData();

                }
            }

            // Short-header frames not yet parsed as OMS are re-parsed as OMS frames with the
            // device engine and key, keeping the original CRC flag; frames rebuilt above are
            // already OMS frames and skip this.
            if (frame.ApplicationData is ShortHeaderApplicationData && !(frame is Protocols.Wmbus.Oms.Frame))
            {
                frame = new Protocols.Wmbus.Oms.Frame(frame.EncodedData, this.CryptoEngine, this.AesKey, frame.HasCrc);
                frame.DecodeApplicationData();
            }

            ((RegistersCollection)this.Registers).Decode(frame);
            // Errors the collection records while decoding are rethrown here, so a bad payload
            // fails the whole decode.
            if (this.Registers.HasError)
                throw this.Registers.Error;
        }

        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            // OnDecode casts Registers back to this collection type to call its Decode.
            return new RegistersCollection();
        }

        /// <summary>
        /// Encodes the configuration held in register 163 into its data bytes and sends them as
        /// operation 179 in a SND_UD1 frame with CI 0x80; without a configuration value it throws
        /// InvalidOperationException.
        /// </summary>
        internal Frame GetWriteConfigFrame()
        {
            var configRegister = this.Registers.GetOrCreateRegister(163);
            if (configRegister.ValueObject == null)
                throw new InvalidOperationException("No configuration to write");

            ((Ceris.Registers.Configuration)configRegister).Encode(((Ceris.Registers.Configuration)configRegister).Value);
            return this.GetFrame(new ManufacturerSpecific((Enums.OperationCodes)179, configRegister.Data), CFieldTypes.SndUd1, CiFieldTypes.TransportLayerToDevice_0x80);
        }

        internal Frame GetSleepFrame(Byte numberOfCycles, Boolean sleepTillEndOfDay, DateTime? timeToSet)
        {
            return this.GetFrame(new ManufacturerSpecific(numberOfCycles, sleepTillEndOfDay, timeToSet), CFieldTypes.SndUd1, CiFieldTypes.TransportLayerToDevice_0x80);
        }
        internal Frame GetSndUd1Frame(OperationCodes operation, DateTime? timeToSet = null)
        {
            // ConfigWrite uses the 0x5B CI field; every other operation goes out with 0x80.
            return this.GetFrame(new ManufacturerSpecific(operation, timeToSet), CFieldTypes.SndUd1, operation == OperationCodes.ConfigWrite ? CiFieldTypes.CMDToDevice12Bytes_0x5B : CiFieldTypes.TransportLayerToDevice_0x80);
        }
        internal Frame GetSndUd2Frame(OperationCodes operation, DateTime? timeToSet = null)
        {
            return this.GetFrame(new ManufacturerSpecific(operation, timeToSet), CFieldTypes.SndUd2, CiFieldTypes.TransportLayerToDevice_0x80);
        }
        internal Frame GetReqUd1Frame()
        {
            // Request frames take the access number from GetAcc and, unlike GetSndNkeFrame, pass
            // the engine and key to the helper.
            return WmbusFrameHelper.CreateFrameReqUd1AlarmRequest(this, this.GetAcc(), this.CryptoEngine, this.AesKey);
        }
        internal Frame GetReqUd2Frame()
        {
            return WmbusFrameHelper.CreateFrameReqUd2LongHeader(this, CiFieldTypes.TransportLayerToDevice_0x80, this.GetAcc(), null, this.CryptoEngine, this.AesKey);
        }
        internal Frame GetSndNkeFrame()
        {
            return WmbusFrameHelper.CreateFrameSndNke(this, this.GetAcc(), null, null);
        }

        /// <summary>
        /// Wraps one manufacturer-specific parameter in a long-header application layer addressed
        /// with this device's A field, hardware, software and manufacturer values. The encrypted
        /// block count rounds the parameter length up to 16-byte blocks: 20 bytes gives 1 + 1 = 2,
        /// 32 gives 2, 0 gives 0.
        /// </summary>
        private Frame GetFrame(ManufacturerSpecific operation, CFieldTypes cField, CiFieldTypes ciField)
        {
            return new Frame(
                new Header((Byte)cField, this.AField, this.Hw, this.Sw, this.ManufacturerCode, true),
                new LongHeaderApplicationData(
                    ciField,
                    this.AField,
                    this.Hw,
                    this.Sw,
                    this.ManufacturerCode,
                    this.GetAcc(),
                    0,
                    new ConfigurationField { EncryptionMode = this.EncryptionMode, NumberOfEncryptedBlocks = (Byte)((operation.ParamLength / 16) + (operation.ParamLength % 16 > 0 ? 1 : 0)) },
                    new ParametersCollection(new[] { operation }),
                    this.CryptoEngine,
                    this.AesKey), true);
        }

        /// <summary>
        /// Zwraca datę i czas urządzenia na podstawie przechowywanych rejestrów aktualnych.
        /// </summary>
        /// <returns>Data i czas urządzenia.</returns>
        protected override DeviceDateAndTime GetDeviceDateTime()
        {
            // Returns the time of the first read register, in collection order, that is a Basic or
            // BasicSpontaneous record with a value or a Date register holding a DateTime; with
            // neither, the base result is used.
            foreach (var register in this.Registers.GetReadRegisters())
            {
                switch ((MelmerelAndCerisRegisterCodes)register.Number)
                {
                    case MelmerelAndCerisRegisterCodes.Basic:
                    case MelmerelAndCerisRegisterCodes.BasicSpontaneous:
                        var value = register.ValueObject as Registers.Data.Basic;
                        if (value != null)
                            return new DeviceDateAndTime(value.dataCzas);
                        break;
                    case MelmerelAndCerisRegisterCodes.Date:
                        if (register.ValueObject is DateTime)
                            return new DeviceDateAndTime((DateTime)register.ValueObject);
                        break;
                }
            }

            return base.GetDeviceDateTime();
        }

        /// <summary>
        /// Zwraca odczyt chwilowy.
        /// </summary>
        /// <param name="readDate">Data i czas odczytu.</param>
        /// <returns>Odczyt chwilowy.</returns>
        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            var read = base.OnGetInstantRead(readDate);

            Parameters.DateTime parameter = null;
            // Moves the daily first-log date to the first day of a month and keeps its time of
            // day: first to the start of the following month, then back one month if that lies
            // after the read date. For a first log on day 17 of month M and a read on day 20 of M,
            // day 1 of M+1 is later, so day 1 of M is kept.
            var parameterToCorrect = read.Parameters.FirstOrDefault(e => e.Type == Parameters.Types.FirstLogValue && e.BillingPeriodType == AT.Models.Reads.BillingPeriodType.Daily);
            if (parameterToCorrect != null)
            {
                var value = ((Parameters.DateTime)parameterToCorrect).Value;
                value = new DateTime(value.Year, value.Month, 1, value.Hour, value.Minute, value.Second).AddMonths(1);
                value = (value > read.ReadDate) ? value.AddMonths(-1) : value;
                parameter = new Parameters.DateTime(Parameters.Types.FirstLogValue, value, parameterToCorrect.DevicePath, parameterToCorrect.Tariff, parameterToCorrect.BillingPeriodType.Value);
            }

            if (parameter != null)
            {
                read.Parameters.Remove(parameterToCorrect);
                read.Parameters.Add(parameter);
            }

            return read;
        }

        /// <summary>
        /// Zwraca odczyty logowane.
        /// </summary>
        /// <param name="readDate">Data i czas odczytu.</param>
        /// <param name="isSureReading">Czy odczyt logowany pewny.</param>
        /// <returns>Odczyty logowane.</returns>
        protected override ReadData[] OnGetLoggedReads(DateTime readDate, Boolean isSureReading)
        {
            // Logged reads come from the base only when register 0x00 was read; otherwise the
            // result is an empty array.
            var loggedReads = (this.Registers.GetReadRegisters().Any(register => register.Number == 0x00)
                ? base.OnGetLoggedReads(readDate, isSureReading).ToList()
                : new List<ReadData>());

            // Starts at the read date and follows each corrected after-month read, so every later
            // one in the list is pushed back a month when it is not before the previous one.
            var serverDate = readDate;
            foreach (var loggedRead in loggedReads)
            {
                Parameters.DateTime parameter = null;
                var parameterToCorrect = loggedRead.Parameters.FirstOrDefault(e => e.Type == Parameters.Types.FirstLogValue && e.BillingPeriodType == AT.Models.Reads.BillingPeriodType.Daily);
                if (parameterToCorrect != null)
                {
                    if (parameterToCorrect.BillingPeriodType != null)
                    {
                        var value = ((Parameters.DateTime)parameterToCorrect).Value;
                        // Unlike the instant read, the date always moves to the first of the next
                        // month, with no comparison to the read date.
                        value = new DateTime(value.Year, value.Month, 1, value.Hour, value.Minute, value.Second).AddMonths(1);

                        if (loggedRead.Type == AT.Models.Reads.ReadTypes.AfterMonth)
                        {
                            // An after-month read is dated one second before the same time a month
                            // after the corrected date: a corrected midnight on day 1 of M+1 gives
                            // 23:59:59 on the last day of M+1.
                            loggedRead.ReadDate = value.AddMonths(1).AddSeconds(-1);
                            loggedRead.ReadDate = loggedRead.ReadDate >= serverDate ? loggedRead.ReadDate.AddMonths(-1) : loggedRead.ReadDate;
                            serverDate = loggedRead.ReadDate;
                        }

                        parameter = new Parameters.DateTime(Parameters.Types.FirstLogValue, value, parameterToCorrect.DevicePath,
                            parameterToCorrect.Tariff, parameterToCorrect.BillingPeriodType.Value);
                    }
                }

                if (parameter != null)
                {
                    loggedRead.Parameters.Remove(parameterToCorrect);
                    loggedRead.Parameters.Add(parameter);
                }
            }

            // Each read with parameters absorbs those of the second read in the list with the same
            // ReadDate, and that second read is then emptied and set to null; the ReferenceEquals
            // check stops a read from merging with itself when it is that second read.
            foreach (var readData in loggedReads)
            {
                if (readData.Parameters != null && readData.Parameters.Any())
                {
                    var nextReadData = loggedReads.Where(e => e.ReadDate == readData.ReadDate).Skip(1).FirstOrDefault();
                    if (nextReadData != null && !ReferenceEquals(nextReadData, readData) && nextReadData.Parameters != null && nextReadData.Parameters.Any())
                    {
                        readData.Parameters.AddRange(nextReadData.Parameters.ToList());
                        nextReadData.Parameters.Clear();
                        nextReadData.Parameters = null;
                    }
                }
            }

            // Only reads still holding parameters are returned, which removes merged-away and
            // empty ones.
            return loggedReads.Where(e => e.Parameters != null && e.Parameters.Any()).ToArray();
        }

        /// <summary>
        /// Returns events occured in device.
        /// </summary>
        /// <param name="readDate">Read date</param>
        /// <param name="loggedReads">Logged reads.</param>
        /// <returns>Events occured in device.</returns>
        internal override IEnumerable<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
        {
            // The stored status is taken and cleared before the base call, so it feeds only this
            // one pass.
            var status = this.ReadStatusWmbus;
            this.ReadStatusWmbus = null;

            var events = base.GetEventsDetails(readDate, loggedReads);

            var eventsCollection = events as EventsCollection;
            // Status alarms are added only for software version 0x20 and only when the base
            // returns an EventsCollection; each set flag marks its alarm current and occurred.
            if (eventsCollection != null && this.Sw == 0x20 && status != null)
            {
                if (status.Value.HasFlag(StatusCodes.IsPowerLow))
                {
                    var lowBatteryAlarm = eventsCollection.GetOrCreateAlarm(Types.LowBattery);
                    lowBatteryAlarm.IsCurrent = true;
                    lowBatteryAlarm.Occurred = true;
                }

                if (status.Value.HasFlag(StatusCodes.IsPermanentError))
                {
                    var permanentErrorAlarm = eventsCollection.GetOrCreateAlarm(Types.PermanentError);
                    permanentErrorAlarm.IsCurrent = true;
                    permanentErrorAlarm.Occurred = true;
                }

                var melmerelStatus = (MelmerelStatus)status.Value;
                if (melmerelStatus.HasFlag(Ceris.Enums.MelmerelStatus.SealStatus))
                {
                    var sealAlarm = eventsCollection.GetOrCreateAlarm(Types.SealDamage);
                    sealAlarm.IsCurrent = true;
                    sealAlarm.Occurred = true;
                }
            }

            return events;
        }

        #endregion
    }
}
