/*
 * Abstract base for wireless M-Bus terminal devices. It matches received frame headers to a
 * configured device by hardware version, supported software version and radio number, decodes
 * frames, and turns the decoded data into read records with events. Decode runs DecodeHeader
 * first, which records the header fields and sets Error. Only when no error was recorded does it
 * decode the application data, retrying OMS decryption with the device key, then store the wM-Bus
 * status byte and pass the frame to the subclass's OnDecode. GetReads then combines the subclass's
 * instant and logged reads with status, version and serial number parameters, and builds events
 * from the decryption flag, device date checks and status bits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AT.Models.Devices;
using AT.Prototypes;
using AT.Communication.Procedures.Bases;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Exceptions;
using AT.Communication.Interfaces;
using AT.Communication.Registers;
using AT.Communication.Reads;
using AT.Models.Parameters;
using Bcd = Apt.Utils.Conversion.Bcd;
using DateTime = System.DateTime;
using AT.Models.Events;
using AT.Events;
using AT.Communication.Devices;
using Apt.Utils.Conversion;
using Apt.Utils;
using Apt.Utils.Conversion;

namespace AT.Communication.Devices.Wmbus
{
	#region BaseClass
	/// <summary>
	/// Urządzenie W-MBUS, posiada flagę błędu klucza deszyfrującego i na niej zależy ustawianie wartości reada.
	/// </summary>
	public abstract class TerminalDeviceBase : DeviceBase, IWmbusDevice, ITerminalDevice
	{
		#region Fields

		/// <summary>
		/// Header values from the last decoded header; they stay null until DecodeHeader sees a
		/// header without error. GetReads adds them as Software and Hardware parameters only when
		/// the subclass has not already supplied those.
		/// </summary>
		protected byte? ReadSw = null;
		protected byte? ReadHw = null;
		protected string ReadMField = null;
		/// <summary>
		/// Status byte from the application data header of the last decoded frame. GetReads adds it
		/// as a parameter, and GetEventsDetails maps its PermanentError and IsPowerLow flags to
		/// alarms.
		/// </summary>
		protected StatusCodes? ReadStatusWmbus = null;
		protected CryptoEngineBase CryptoEngine = null;

		/// <summary>
		/// Static, so a single counter is shared by every instance of every derived device type;
		/// GetAcc pre-increments it with byte arithmetic.
		/// </summary>
		private static byte _acc;
		
		private byte? _sw = null;	
		/// <summary>
		/// Cleared at the start of every Decode and set only when decoding fails with
		/// InvalidEncryptionKey. While it is set, GetEventsDetails skips the date and subclass
		/// events and reports the key alarm, plus any status-bit alarms.
		/// </summary>
		private bool _invalidDecryptionKey = false;
		private TimeSpan? _timeSynchronizationThreshold = null;
		private RegistersCollection _registersInstance = null;
		private uint _radioNumber;
		private byte[] _cryptographicKey;
		private IEnumerable<Models.Events.Types> _availableEvents = null;

		#endregion Fields

		#region Abstracts

		public abstract IEnumerable<byte> SupportedSw { get; }
		public abstract bool IsRotaryRegister { get; }
		public abstract TypeOfConfigurationSecurity ConfigurationSecurity { get; } 
		public abstract uint MinRadioNumber { get; }
		public abstract uint MaxRadioNumber { get; }
		public abstract string ManufacturerCode { get; }
		public abstract MeterTypes MeterType { get; }
		public abstract EncryptionModes EncryptionMode { get; }
		/// <summary>
		/// Wszystkie możliwe rejestry do alarmu
		/// </summary>
		public abstract ICollection<byte> AvailableRegistersToAlarms { get; }

		protected abstract RegistersCollection GetRegistersBaseCollection();
		protected abstract void OnDecode(Frame frame);
		protected abstract IEnumerable<Models.Events.Types> OnGetAvailableEvents();
		protected abstract void OnGetEventsDetails(DateTime readDate, EventsCollection collection);
		protected abstract bool AreLoggedReadsReceived();

		/// <summary>
		/// Dane odczytowe
		/// </summary>
		/// <param name="readDate">data odczytu</param>
		/// <returns></returns>
		protected abstract ReadData OnGetInstantRead(DateTime readDate);
		protected abstract ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading);
		protected abstract Alphanumeric GetParameterMeterFabricalNumber();
		protected abstract DeviceDateAndTime GetDeviceDateTime();

		#endregion Abstracts

		#region Properties

		/// <summary>
		///  Kodowanie w polu M
		/// </summary>
		public virtual bool MFieldCodingBit
		{
			// Only manufacturer code "APT" turns this on. It selects binary rather than BCD coding
			// of the A field and sets bit 7 of the last M-field byte.
			get
			{
				if (ManufacturerCode == "APT")
				{
					return true;
				}

				return false;
			}
		}

		public override byte Sw
		{
			get
			{
				// Reading Sw before any assignment throws; the setter accepts only values listed
				// in SupportedSw.
				if (_sw == null)
				{
					throw new Exception("Sw is not set");
				}

				return (byte)_sw;
			}
			set
			{
				if (!SupportedSw.Contains(value))
				{
					throw new NotSupportedException(string.Format("Sw {0} is not supported", value));
				}

				_sw = value;
			}
		}

		/// <summary>
		/// Klucz do szyfrowania ramek
		/// </summary>
		public byte[] AesKey
		{
			// Falls back to DefaultAesKey while no key is set; assigning null restores that
			// fallback.
			get { return _cryptographicKey ?? DefaultAesKey; }
			set
			{
				_cryptographicKey = value;
			}
		}

		public TimeSpan TimeSynchronizationThreshold
		{
			// A null threshold from the constructor makes DefaultSynchronizationThreshold apply,
			// which is 23:59:59 unless overridden.
			get { return _timeSynchronizationThreshold ?? DefaultSynchronizationThreshold; }
			protected set { _timeSynchronizationThreshold = value; }
		}

		/// <summary>
		/// Używana, gdy wartość threshold nie została ustawiona.
		/// </summary>
		public virtual TimeSpan DefaultSynchronizationThreshold
		{
			get
			{
				return new TimeSpan(23, 59, 59);
			}
		}

		/// <summary>
		/// Automatic frequency correction in Hz
		/// </summary>
		/// <remarks>null jeżeli Afc jest nieznane</remarks>
		public decimal? Afc { get; set; }

		/// <summary>
		/// Received Signal Strength Indicator in dBm
		/// </summary>
		public decimal? Rssi { get; set; }

		public virtual ICollection<byte> AvailablesRegisters
		{
			get
			{
				return Registers.AvailableRegistersNumbers;
			}
		}

		public virtual IEnumerable<Models.Events.Types> AvailableEvents
		{
			get
			{
				// Built once and cached. The five base alarm types are always present, subclass
				// types are added without duplicates, and the whole list is sorted with
				// TypesComparer.
				if (_availableEvents == null)
				{
					var availableEvents = new HashSet<Models.Events.Types>()
					{
						Models.Events.Types.UnrecoverableMalfunction,
						Models.Events.Types.LowBatteryVoltage,
						Models.Events.Types.DeviceTimeMismatch,
						Models.Events.Types.MissingOrIncorrectDate,
						Models.Events.Types.NonVolatileMemoryEntryFailed,
					};

					var availableEventsModule = OnGetAvailableEvents();
					if (availableEventsModule != null)
					{
						foreach (var type in availableEventsModule)
						{
							if (!availableEvents.Contains(type))
							{
								availableEvents.Add(type);
							}
						}
					}

					var list = availableEvents.ToList();
					list.Sort(new TypesComparer());

					_availableEvents = list;
				}

				return _availableEvents;
			}
		}

		public virtual byte[] AField
		{
			get
			{
				// The getter encodes RadioNumber. The setter decodes the bytes through the
				// RadioNumber setter, so an out-of-range A field throws
				// ArgumentOutOfRangeException.
				return EncodeAField(this.RadioNumber);
			}
			set
			{
				RadioNumber = DecodeAField(value);
			}
		}

		public RegistersCollection Registers
		{
			// Created lazily on first access; OnDisposing disposes it only if it was ever created.
			get { return _registersInstance ?? (_registersInstance = GetRegistersBaseCollection()); }
		}

		public Exception Error { get; protected set; }

		public bool HasError
		{
			get { return Error != null; }
		}

		public byte[] MField
		{
			get
			{
				var bytes = global::AT.Communication.Protocols.Wmbus.Data.MField.GetBytes(ManufacturerCode);

				// When the coding bit applies, the last manufacturer byte is ORed with 0x80. The
				// ternary always yields 0x80 here, because the branch already requires the bit.
				if (bytes.Count() > 0 && MFieldCodingBit)
				{
					bytes[bytes.Count() - 1] = (byte)(bytes[bytes.Count() - 1] | (MFieldCodingBit == true ? 0x80 : 0));
				}

				return bytes;
			}
		}

		public virtual uint RadioNumber
		{
			get { return _radioNumber; }
			set
			{
				// Both bounds are inclusive, so values equal to MinRadioNumber or MaxRadioNumber
				// are accepted.
				if (MaxRadioNumber < value || MinRadioNumber > value)
				{
					throw new ArgumentOutOfRangeException("RadioNumber", string.Format("value {0} is out of range <{1}, {2}>", value, MinRadioNumber, MaxRadioNumber));
				}

				_radioNumber = value;
			}
		}

		internal virtual RegistersBeforeWriteValidator[] Validators
		{
			get { return null; }
		}

		protected virtual byte[] DefaultAesKey
		{
			get { return new byte[16]; }
		}

		protected virtual int DefaultLastLoggedReadMonthCountSynchronizationThreshold
		{
			get { return 1; }
		}
		#endregion Properties

		#region Methods

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="timeSynchronizationThreshold">Dopuszczalna różnica pomiędzy datą urządzenia a datą odczytu</param>
		/// <param name="cryptoEngine">Implementacja CryptoEngine</param>
		/// <param name="cryptographicKey">Klucz do szyfrowania ramek</param>
		protected TerminalDeviceBase(TimeSpan? timeSynchronizationThreshold, CryptoEngineBase cryptoEngine, byte[] cryptographicKey)
		{
			// A null threshold or key leaves the property defaults in effect. A given key must be
			// exactly 16 bytes, otherwise construction fails with ArgumentException.
			_timeSynchronizationThreshold = timeSynchronizationThreshold;
			CryptoEngine = cryptoEngine;
			_cryptographicKey = cryptographicKey;

			if (cryptographicKey != null && cryptographicKey.Length != 16)
			{
				throw new ArgumentException("cryptographicKey has invalid length");
			}
		}

		public override string ToString()
		{
			return string.Format("Device: type {0} model: {1} , RadioNumber: {2}", Type, Model, RadioNumber);
		}

		/// <summary>
		/// Metoda w domyślnej formie sprawdza czy wskazane urządzenie odpowiada nagłówkowi. Jeżeli klasa dziedzicząca wymaga dodatkowych warunków to nadpisuje.
		/// </summary>
		public virtual bool IsMatched(Header header)
		{
			if (header == null)
			{
				throw new ArgumentNullException("header");
			}

			// The header's A field is decoded with this device's own coding (binary or BCD) before
			// the numeric comparison, so both sides use the same interpretation.
			uint readIoNumber = DecodeAField(header.AField);

			return this.IsMatched(header.Hw, header.Sw, readIoNumber);
		}

		public bool IsMatched(byte hw, byte sw, uint readioNumber)
		{
			// Hw must be equal, but sw only has to appear in SupportedSw. This avoids the Sw
			// getter, so matching works even before Sw is assigned.
			return Hw == hw && this.SupportedSw.Contains(sw) && this.RadioNumber == readioNumber;
		}

		/// <summary>
		/// Identyfikator hash'y, składa się z Hw | Mfield | RadioNumber
		/// </summary>
		/// <returns></returns>
		public byte[] GetHash()
		{
			// The hash is laid out as Hw in byte 0, then the M-field bytes including any coding
			// bit, then the radio number bytes.
			byte[] rNum = Apt.Utils.Conversion.BitConverterExtension.GetBytes(RadioNumber);

			var bytes = new byte[1 + MField.Length + rNum.Length];
			bytes[0] = Hw;
			Buffer.BlockCopy(MField, 0, bytes, 1, MField.Length);
			Buffer.BlockCopy(rNum, 0, bytes, 1 + MField.Length, rNum.Length);

			return bytes;
		}

		public virtual void DecodeHeader(Header header)
		{
			if (header == null)
			{
				throw new ArgumentNullException("header");
			}

			try
			{
				// Error is reset first so that a failure from an earlier frame does not carry
				// over; any exception from the checks below is stored instead of thrown.
				Error = null;

				if (header.HasError == false)
				{
					ReadHw = header.Hw;
					ReadSw = header.Sw;
					ReadMField = header.MField;

					// RadioNumber is taken from the header before the M-field and Hw checks, so it
					// changes even if those checks then fail; an out-of-range value ends up in
					// Error.
					AField = header.AField;

					if (this.ManufacturerCode != header.MField)
					{
						throw new Exception(string.Format("Invalid M-Field doesn`t match! [header M-Field: {0}; manufacturerCode: {1}]", header.MField, this.ManufacturerCode));
					}

					if (this.Hw != header.Hw)
					{
						throw new Exception(string.Format("Hardware version doesn`t match! [header Hw: {0}; Hw: {1}]", header.Hw, this.Hw));
					}
				}
			}
			catch (Exception exc)
			{
				Error = exc;
			}
		}

		public virtual void Decode(Frame frame)
		{
			// The flag is reset before anything else, so events reflect only the current frame.
			_invalidDecryptionKey = false;

			if (frame == null)
			{
				throw new ArgumentNullException("frame");
			}

			DecodeHeader(frame.Header);

			// If the header check stored an Error, the body is not decoded and OnDecode is not
			// called for this frame.
			if (HasError == false)
			{
				try
				{
					if (frame.ApplicationData == null)
					{
						frame.DecodeApplicationData();
					}

					// Decryption is retried only when the first application-data decode reported
					// an error.
					if (frame.HasError == true)
					{
						TryDecryptFrame(frame);
					}

					if (frame.ApplicationData != null && frame.ApplicationData.Header is IApplicationDataHeader)
					{
						ReadStatusWmbus = (StatusCodes)((IApplicationDataHeader)frame.ApplicationData.Header).Status;
					}

					OnDecode(frame);
				}
				catch (Exception exc)
				{
					// Failures from decoding, decryption or OnDecode are stored in Error rather
					// than rethrown; an InvalidEncryptionKey code also raises the decryption-key
					// flag used by GetEventsDetails.
					this.Error = exc;
					var atException = exc as AtException;
					if (atException != null)
					{
						AtErrorCodes errCode = atException.ErrorCode;
						switch (errCode)
						{
							case AtErrorCodes.InvalidEncryptionKey:
								{
									_invalidDecryptionKey = true;
									break;
								}
						}
					}
				}
			}
		}

		public void Decode(FrameBase frame)
		{
			// The cast throws InvalidCastException for any FrameBase that is not a Frame.
			this.Decode((Frame)frame);
		}

		public void Clear()
		{
			//stub
		}

		public virtual ReadData[] GetReads(DateTime readDate)
		{
			// A device date, when present, decides the timestamps. If it is within the threshold,
			// the instant read uses the device date and logs are requested as sure. If it is out
			// of sync, only the instant read is made, using readDate. With no date, both use
			// readDate and logs are requested as not sure.
			var deviceDateTime = GetDeviceDateTime();

			var reads = new List<ReadData>();
			ReadData readData;
			ReadData[] logs = null;

			DateTime startReading = default(DateTime);

			bool areSureReadings = deviceDateTime != null && deviceDateTime.Date != null;
			if (areSureReadings)
			{
				bool timeIsPresentInConfiguration = deviceDateTime.TimeOfDay != null;
				// A configuration without a time of day borrows the time of day from readDate.
				DateTime? deviceDate = DeviceDateAndTime.Combine(deviceDateTime.Date.Value, timeIsPresentInConfiguration ? deviceDateTime.TimeOfDay.Value : readDate.TimeOfDay);
				
				if (deviceDate.Value.AreSynchronized(readDate, TimeSynchronizationThreshold))
				{
					startReading = deviceDate.Value;
					readData = OnGetInstantRead(startReading);
					logs = OnGetLoggedReads(deviceDate.Value, true);
				}
				else
				{
					startReading = readDate;
					readData = OnGetInstantRead(startReading);
				}
			}
			else
			{
				startReading = readDate;
				readData = OnGetInstantRead(startReading);
				logs = OnGetLoggedReads(startReading, false);
			}

			if (readData == null)
			{
				// Guarantees an instant read exists, even if the subclass returned none, so that
				// parameters and events can be attached.
				readData = new ReadData(startReading, Models.Reads.ReadTypes.InstantRead, new List<ParameterBase>());
			}

			if (ReadStatusWmbus != null)
			{
				readData.Parameters.Add(new Numeric(Models.Parameters.Types.StatusWmBus, (byte)ReadStatusWmbus, null));
			}

			// Events are computed against readDate, not the device date, and see the logs
			// requested above.
			readData.Events = this.GetEventsDetails(readDate, logs).ToList();

			if (logs != null && logs.Length > 0)
			{
				// Logged reads are dropped when their dates failed the memory-entry check, leaving
				// only the instant read.
				if (!readData.Events.Any(e => e.Type == Models.Events.Types.NonVolatileMemoryEntryFailed))
				{
					reads.AddRange(logs);
				}
			}

			if (readData.Parameters.All(e => e.Type != Models.Parameters.Types.Software) && ReadSw != null)
			{
				readData.Parameters.Add(new Numeric(Models.Parameters.Types.Software, (byte)ReadSw, null));
			}

			if (readData.Parameters.All(e => e.Type != Models.Parameters.Types.Hardware) && ReadHw != null)
			{
				readData.Parameters.Add(new Numeric(Models.Parameters.Types.Hardware, (byte)ReadHw, null));
			}

			readData.SureReading = areSureReadings;

			if (deviceDateTime != null)
			{
				if (deviceDateTime.Date != null)
				{
					if (!readData.Parameters.Any(p => p.Type == Models.Parameters.Types.NextCalibrationDate))
					{
						// Added only when the subclass did not already provide this parameter, and
						// only when the device reported a date.
						var nextCalibrationDate = new Models.Parameters.DateTime(Models.Parameters.Types.NextCalibrationDate, deviceDateTime.DateAndTime, null);
						readData.Parameters.Add(nextCalibrationDate);
					}
				}
			}

			// The instant read is always first in the result, followed by the logged reads in the
			// order the subclass returned them.
			reads.Insert(0, readData);

			if (reads.Count > 0)
			{
				// The same serial number instance is attached to every read that lacks one.
				Alphanumeric serialNumber = GetParameterMeterFabricalNumber();
				if (serialNumber != null)
				{
					foreach (var r in reads)
					{
						if (!r.Parameters.Any(p => p.Type == Models.Parameters.Types.MeterFabricalNumber))
						{
							r.Parameters.Add(serialNumber);
						}
					}
				}

				return reads.ToArray();
			}
			else
			{
				return null;
			}
		}

		internal virtual IEnumerable<IEvent> GetEventsDetails(DateTime readDate, ReadData[] loggedReads)
		{
			var collection = new EventsCollection();
			// With a bad key, the date and subclass events are skipped, since data from a frame
			// that could not be decrypted would not be meaningful.
			if (_invalidDecryptionKey == true)
			{
				Event evt = collection.GetOrCreateAlarm(Models.Events.Types.InvalidDecriptionKey);
				evt.IsCurrent = true;
				evt.Occurred = true;
			}
			else
			{
				GetDeviceReadDateAlarms(readDate, loggedReads, collection);
				this.OnGetEventsDetails(readDate, collection);
			}

			// A status of 0 has no flags; otherwise each flag is tested on its own, so both alarms
			// can be raised together.
			if (this.ReadStatusWmbus != null && (byte)ReadStatusWmbus != 0)
			{
				if (EnumExtensionT<StatusCodes>.IsSet(StatusCodes.PermanentError, (Enum)this.ReadStatusWmbus))
				{
					Event evt = collection.GetOrCreateAlarm(Models.Events.Types.UnrecoverableMalfunction);
					evt.IsCurrent = true;
					evt.Occurred = true;
				}

				if (EnumExtensionT<StatusCodes>.IsSet(StatusCodes.IsPowerLow, (Enum)this.ReadStatusWmbus))
				{
					Event evt = collection.GetOrCreateAlarm(Models.Events.Types.LowBatteryVoltage);
					evt.IsCurrent = true;
					evt.Occurred = true;
				}
			}

			// Validation runs last, so it also covers the key and status alarms added above.
			ValidateEvents(collection);

			return collection.Cast<IEvent>().ToList();
		}

		protected uint DecodeAField(byte[] aField)
		{
			// With the coding bit, the bytes at offset 0 are read as a binary uint; otherwise four
			// BCD bytes are read. EncodeAField mirrors this choice.
			if (this.MFieldCodingBit)
			{
				return BitConverterExtension.ToUInt32(aField, 0, true);
			}
			else
			{
				return (uint)Bcd.ToUInt32(aField, 0, 4, true);
			}
		}

		protected byte[] EncodeAField(uint deviceNumber)
		{
			if (this.MFieldCodingBit)
			{
				return Apt.Utils.Conversion.BitConverterExtension.GetBytes(deviceNumber, true);
			}
			else
			{
				return Bcd.GetBytes((int)deviceNumber, true);
			}
		}

		protected byte GetAcc()
		{
			// Pre-increment: after SetAcc(5), the next GetAcc returns 6.
			return ++_acc;
		}

		protected void SetAcc(byte acc)
		{
			_acc = acc;
		}

		protected override void OnDisposing()
		{
			if (_registersInstance != null)
			{
				_registersInstance.Dispose();
			}
		}

		/// <summary>
		/// Jeżeli którekolwiek zdarzenie jest niepoprawne, ustawia alarm uszkodzonej konfiguracji urządzenia.
		/// </summary>
		private void ValidateEvents(EventsCollection eventsCollection)
		{
			Event validityError = null;

			// Only the first invalid event is kept, and its DevicePath is used for the single
			// DeviceConfigurationCorrupted alarm.
			foreach (Event evt in eventsCollection)
			{
				if (!evt.IsValid())
				{
					validityError = evt;
					break;
				}
			}

			if (validityError != null)
			{
				Event eventCorrupted = eventsCollection.GetOrCreateAlarm(Models.Events.Types.DeviceConfigurationCorrupted, validityError.DevicePath);
				eventCorrupted.Occurred = true;
				eventCorrupted.IsCurrent = true;
			}
		}

		private void TryDecryptFrame(Frame frame)
		{
			// The retry applies only to the two AES-CBC modes and to OMS frames whose error is a
			// missing password or a wrong originator. For those, the device AES key is supplied
			// and the application data is decoded again.
			if (EncryptionMode == EncryptionModes.AesCbcIv ||
				EncryptionMode == EncryptionModes.AesCbcVZmienny)
			{
				var frameOms = frame as global::AT.Communication.Protocols.Wmbus.Oms.Frame;
				if (frameOms != null && frame.HasError && frameOms.Exception is AtException)
				{
					switch (((AtException)frameOms.Exception).ErrorCode)
					{
						case AtErrorCodes.NotAvailablePasswordForDescryption:
						case AtErrorCodes.WrongOriginatorIdentifier:
							{
								frameOms.SetAesKey(this.AesKey);
								frame.DecodeApplicationData();
								break;
							}
					}
				}
			}

			// An InvalidEncryptionKey error, from the first pass or the retry, is rethrown so that
			// Decode sets the key flag. Other errors are not thrown here, and Decode still calls
			// OnDecode.
			if (frame.HasError && frame.Exception is AtException)
			{
				AtErrorCodes errorCode = ((AtException)frame.Exception).ErrorCode;
				switch (errorCode)
				{
					case AtErrorCodes.InvalidEncryptionKey:
						{
							throw frame.Exception;
						}
				}
			}
		}

		private void GetDeviceReadDateAlarms(DateTime readDate, ReadData[] loggedReads, EventsCollection collection)
		{
			DeviceDateAndTime deviceDateAndTime = GetDeviceDateTime();

			// A missing date raises MissingOrIncorrectDate. A date without a time of day is
			// compared at the date alone, unlike GetReads, which borrows readDate's time of day.
			if (deviceDateAndTime == null || deviceDateAndTime.Date == null)
			{
				Event evt = collection.GetOrCreateAlarm(Models.Events.Types.MissingOrIncorrectDate);
				evt.Occurred = true;
				evt.IsCurrent = true;
			}
			else
			{
				DateTime deviceDate = deviceDateAndTime.TimeOfDay != null
					? DeviceDateAndTime.Combine(deviceDateAndTime.Date.Value, deviceDateAndTime.TimeOfDay.Value)
					: deviceDateAndTime.Date.Value;

				if (!deviceDate.AreSynchronized(readDate, TimeSynchronizationThreshold))
				{
					Event evt = collection.GetOrCreateAlarm(Models.Events.Types.DeviceTimeMismatch);
					evt.Occurred = true;
					evt.IsCurrent = true;
				}
			}

			if (loggedReads != null && loggedReads.Length != 0)
			{
				// Only the newest logged read date is checked against readDate.
				var maxDate = loggedReads.Max(r => r.ReadDate);

				// Example with the default of one month and readDate 15 March: a newest log date
				// after 15 March or before 15 February raises NonVolatileMemoryEntryFailed, which
				// also makes GetReads discard the logs.
				if ((maxDate > readDate || maxDate < readDate.AddMonths(-1 * DefaultLastLoggedReadMonthCountSynchronizationThreshold)))
				{
					Event evt = collection.GetOrCreateAlarm(Models.Events.Types.NonVolatileMemoryEntryFailed);
					evt.Occurred = true;
					evt.IsCurrent = true;
				}
			}
		}
		#endregion Methods
	}
	#endregion BaseClass
}
