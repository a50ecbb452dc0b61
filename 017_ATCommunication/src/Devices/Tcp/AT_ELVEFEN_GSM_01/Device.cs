/*
 * Models one GSM terminal: the public builders wrap protocol command objects in Frames for a
 * caller to send, and replies are written back into the shared Registers collection. Replies
 * arrive by two paths. OnTransactionCompleted unwraps a Net0 response into an St1 frame for the
 * base decoder. OnNet0FrameReceived2 and OnDecode build a protocol Frame and go through Decode,
 * which dispatches on the response code. Register reads, sample buffers and event logs end up in
 * registers that OnGetInstantRead, OnGetLoggedReads and OnGetDeviceDateTime read later.
 * DecodeWFrame fills the hardware, software, SIM, serial and GSM cell properties from a fixed
 * 21-byte payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers;
using AT.Events;
using AT.Communication.Protocols;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Data;
using AT.Communication.Protocols.AT_ELVEFEN_GSM_01.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.St1.Commands.Requests;
using AT.Communication.Registers.Coders;
using AT.Models.Devices;
using AT.Models.Devices.Models;
using AT.Models.Events;
using AT.Models.Parameters;
using AT.Models.Reads;
using AT.Prototypes;
using AT.Communication.Reads;
using AT.Communication.Devices.Wmbus;
using AT.Communication.Registers;
using Apt.Utils.Conversion;
using System.Globalization;
using DeviceTypes = AT.Models.Devices.Types;
using EventTypes = AT.Models.Events.Types;
using DateTime = System.DateTime;
using SamplesBuffer = AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01.Registers.SamplesBuffer;

namespace AT.Communication.Devices.Tcp.AT_ELVEFEN_GSM_01
{
    /// <summary>
    /// AT-ELVEFEN-GSM-01 terminal: builds command frames and decodes replies, W-frames, samples and
    /// event logs into registers and device properties.
    /// </summary>
    public class Device : TerminalDeviceBase
    {
        #region Metody publiczne

        /// <summary>
        /// Tworzy ramkę z żądaniem przesłania danych rejestrów
        /// </summary>
        /// <param name="regNumbers">wartości rejestrów</param>
        /// <exception cref="ArgumentNullException">rejestry mają wartość null</exception>
        public Frame GetWriteRegistersFrame(IEnumerable<byte> regNumbers)
        {
            // Checked up front because with an empty register collection the Where predicate never
            // runs, so a null would otherwise pass unnoticed.
            if (regNumbers == null)
            {
                throw new ArgumentNullException("regNumbers");
            }

            // Only registers whose Number appears in regNumbers are encoded, in the collection's
            // own order rather than the order requested. Unknown numbers are dropped silently, and
            // a number listed twice still yields its register once.
            var registersToWrite = this.Registers.Registers.Where(r => regNumbers.Contains(r.Number)).ToList();
            // The same coder type is built with false in Decode to read ReadRegisters replies.
            var coder = new RegisterCoderWithLength(true);
            var encodedRegisters = coder.Encode(registersToWrite);

            // One failing register aborts the whole frame, so a partially encoded write is never
            // returned.
            if (coder.HasRegistersWithErrors)
            {
                throw new Exception(string.Format("Register encode exception"));
            }

            // The frame is only built here; sending it is left to the caller.
            return new Frame(new CmdWriteRegs(encodedRegisters));
        }

        /// <summary>
        /// Czyszczenie pamięci FLASH
        /// </summary>
        public Frame GetBootMassEraseFrame()
        {
            // Like the other builders below, this creates a new Frame around a fresh command
            // object and changes no device state.
            return new Frame(new CmdBootMassErase());
        }

        /// <summary>
        /// Programowanie pamięci FLASH, programuje dane podane przez użytkownika
        /// </summary>
        public Frame GetBootProgramMemoryAndVerifyFrame(uint memoryAddress, byte[] progData)
        {
            return new Frame(new CmdBootProgramMemoryAndVerify(memoryAddress, progData));
        }

        /// <summary>
        /// Odczyt wersji Bootloadera
        /// </summary>
        public Frame GetBootVersionFrame()
        {
            return new Frame(new CmdBootVersion());
        }

        /// <summary>
        /// Obliczenie CRC zawartości pamięci Flash
        /// </summary>
        public Frame GetCalculateFlashCrcFrame(uint memoryAddress, uint bytesCount)
        {
            return new Frame(new CmdCalculateFlashCrc(memoryAddress, bytesCount));
        }

        /// <summary>
        /// Czyszczenie bufora próbek + odczyt pierwszej próbki
        /// </summary>
        public Frame GetClearAndReadNextSampleBufferFrame()
        {
            // Replies to this command, ReadSampleBuffer and ReadNextSampleBuffer all decode into
            // the same SamplesBuffer register in Decode.
            return new Frame(new CmdClearAndReadNextSampleBuffer());
        }

        /// <summary>
        /// Czyszczenie: log zdarzeń
        /// </summary>
        public Frame GetClearEventsDetailsFrame(List<EventCodes> events)
        {
            return new Frame(new CmdClearEventsDetails(events));
        }

        /// <summary>
        /// Zamknięcie połączenia TCP
        /// </summary>
        public Frame GetCloseTransmissionFrame()
        {
            return new Frame(new CmdCloseTransmission());
        }

        /// <summary>
        /// Wyjście z bootloadera szeregowego
        /// </summary>
        public Frame GetExitSerialBootloaderFrame()
        {
            return new Frame(new CmdExitSerialBootloader());
        }

        /// <summary>
        /// Wymuszenie transmisji
        /// </summary>
        public Frame GetForceTransmissionFrame()
        {
            return new Frame(new CmdForceTransmission());
        }

        /// <summary>
        /// Odczyt loga zdarzeń
        /// </summary>
        public Frame GetReadEventsDetailsFrame()
        {
            // The reply is decoded into the EventsDetails register (code 0xFF) in Decode.
            return new Frame(new CmdReadEventsDetails());
        }

        /// <summary>
        /// Odczyt kolejnych próbek
        /// </summary>
        public Frame GetReadNextSampleBufferFrame()
        {
            return new Frame(new CmdReadNextSampleBuffer());
        }

        /// <summary>
        /// Odczyt rejestrów
        /// </summary>
        public Frame GetReadRegistersFrame(Byte[] registersCodes)
        {
            // The reply is decoded by the ReadRegisters branch of Decode into this.Registers.
            return new Frame(new CmdReadRegs(registersCodes));
        }

        /// <summary>
        /// Odczyt bufora próbek
        /// </summary>
        public Frame GetReadSampleBufferFrame()
        {
            return new Frame(new CmdReadSampleBuffer());
        }

        /// <summary>
        /// Przełączenie się w bootloader
        /// </summary>
        public Frame GetSwitchToSerialBootloaderFrame()
        {
            return new Frame(new CmdSwitchToSerialBootloader());
        }
        /// <summary>
        /// Przełączenie się w bootloader bezprzewodowy
        /// </summary>
        public Frame GetSwitchToWirelessBootloaderFrame()
        {
            return new Frame(new CmdSwitchToWirelessBootloader());
        }

        public Frame GetTestGsmRangesFrame()
        {
            return new Frame(new CmdTestGsmRanges());
        }
        #endregion

        /// <summary>
        /// Hides the base Model with a typed view. The getter casts, so a base Model of another
        /// type throws InvalidCastException.
        /// </summary>
        public new AtElvefenGsm01 Model
        {
            get { return (AtElvefenGsm01)base.Model; }
            set { base.Model = value; }
        }

        #region Properties

        public override DeviceTypes Type
        {
            get { return DeviceTypes.AtElvefenGsm01; }
        }

        /// <summary>
        /// Stays 0x08 until DecodeWFrame stores byte 0 of a W-frame. There is no setter, so only
        /// that method changes it.
        /// </summary>
        private byte _hw = 0x08;
        public override byte Hw
        {
            get { return this._hw; }
        }

        /// <summary>
        /// Defaults to 0x08 and is overwritten from byte 1 of a W-frame in DecodeWFrame.
        /// </summary>
        private byte _sw = 0x08;
        public override byte Sw
        {
            get { return this._sw; }
            set { this._sw = value; }
        }
        #endregion

        #region Rejestry lokalne
        /// <summary>
        /// Sktrócony_nr_licznika
        /// </summary>
        public uint SerialNumber { get; set; }

        /// <summary>
        /// Rssi, Lac and Cid are set only by DecodeWFrame in this class, from bytes 16, 17-18 and
        /// 19-20.
        /// </summary>
        public SByte Rssi { get; set; }

        public UInt16 Lac { get; set; }

        /// <summary>
        /// Although typed UInt32, DecodeWFrame fills it from a 2-byte field, so values from that
        /// path stay within 0-65535.
        /// </summary>
        public UInt32 Cid { get; set; }
        #endregion

        public Device(IDataSource dataSource, TimeSpan transactionTimeout)
            : base(dataSource, transactionTimeout, "AT_ELVEFEN_GSM_01")
        {
            // Both constructors set the same default model and a 60-second time synchronization
            // threshold. The protected one lets subclasses pass their own name.
            Model = AtElvefenGsm01.UPTX2Qm;
            TimeSynchronizationThreshold = new TimeSpan(0, 0, 0, 60);
        }

        protected Device(IDataSource dataSource, TimeSpan transactionTimeout, string name)
            : base(dataSource, transactionTimeout, name)
        {
            Model = AtElvefenGsm01.UPTX2Qm;
            TimeSynchronizationThreshold = new TimeSpan(0, 0, 0, 60);
        }

        protected virtual UnsupportedRegisters UnsupportedRegisters { get { return null; } }

        protected override void OnTransactionCompleted(TransactionCompletedArgsNet0St1 transaction)
        {
            // Failed or empty transactions are ignored, so nothing is decoded from them.
            if (!transaction.CompletedSuccesful)
            {
                return;
            }

            if (transaction.Response == null)
            {
                return;
            }

            // The raw reply is parsed as a Net0 frame, and its decoded payload becomes an St1
            // frame for the base decoder rather than for this class's Decode overloads.
            var frame2D1 = new Protocols.Net0.Frame(transaction.Response.EncodedData, false);

            var frame = new Protocols.St1.Frame(Protocols.Net0.Frame.DecodeStatic(frame2D1.EncodedData));

            base.Decode(frame);
        }

        protected override void OnNet0FrameReceived2(Protocols.Net0.Frame frame)
        {
            // The Net0 payload is parsed directly as this protocol's Frame, and Decode(Frame) then
            // requires it to be a response.
            var response = new Frame(frame.Data);

            Decode(response);
        }

        public void Decode(CommandDataResponse<byte, byte> response)
        {

            // The argument checks run outside the try, so a null or non-response still throws to
            // the caller; everything after is caught and stored in Error.
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }

            if (!response.IsResponse)
            {
                throw new ArgumentException("response isn't response");
            }

            try
            {
                var responseCode = response.Code;

                switch (responseCode)
                {
                    case (byte)CommandCodes.ReadRegisters:
                        {
                            // Values are written into this.Registers. A register that fails to
                            // decode raises an exception that is caught below, so the status check
                            // after the switch is skipped.
                            var decoder = new RegisterCoderWithLength(false);
                            decoder.Decode(this.Registers, response.EncodedData);

                            if (decoder.HasRegistersWithErrors)
                            {
                                throw new Exception(string.Format("Register decode exception"));
                            }
                        }
                        break;
                    case (byte)CommandCodes.ReadSampleBuffer:
                    case (byte)CommandCodes.ReadNextSampleBuffer:
                    // All three sample-buffer replies decode into the single SamplesBuffer
                    // register that OnGetLoggedReads returns.
                    case (byte)CommandCodes.ClearAndReadNextSampleBuffer:
                        {
                            var samplesBuffer = (SamplesBuffer)this.Registers.GetOrCreateRegister(RegisterCodes.SamplesBuffer);
                            samplesBuffer.Decode(response.EncodedData);
                        }

                        break;
                    case (byte)CommandCodes.ReadEventsDetails:
                        {
                            var eventsDetails = (EventsDetails)this.Registers.GetOrCreateRegister(RegisterCodes.EventsDetails);
                            eventsDetails.Decode(response.EncodedData);
                        }

                        break;
                    // Other response codes carry no data to store but still pass the status check
                    // below.
                    default:
                        break;
                }

                // Status is checked after decoding, so a reply with a non-OK status has already
                // updated its register before the error is recorded.
                if (response.StatusCode != (byte)StatusCodes.Ok)
                {
                    throw new Exception(String.Format("Response 0x{0:X2} has status:  0x{1:X2}( {2} )", responseCode, response.StatusCode, (StatusCodes)response.StatusCode));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; callers must inspect Error, which this method never
                // clears.
                Error = ex;
            }
        }

        public void Decode(Frame atElvefenGsm01Frame)
        {
            if (atElvefenGsm01Frame == null)
            {
                throw new ArgumentNullException("atElvefenGsm01Frame");
            }

            if (!atElvefenGsm01Frame.IsResponse)
            {
                throw new ArgumentException("frame isn't response");
            }

            // The cast throws InvalidCastException if the frame's command data is not a byte/byte
            // response.
            this.Decode((CommandDataResponse<byte, byte>)atElvefenGsm01Frame.CommandData);
        }

        protected override void DecodeWFrame(Protocols.St1.Frame frameSt1)
        {
            if (frameSt1 == null)
            {
                throw new ArgumentNullException("frameSt1");
            }

            // All the checks run before any property is assigned, so a rejected frame leaves the
            // previous values in place.
            if (frameSt1.ProtocolType != Protocols.St1.ProtocolTypes.AtElvefenGsm01)
            {
                throw new ArgumentException("Invalid St1Frame protocol type.");
            }

            var frame = frameSt1.CommandData as ProtCmdWframe;
            if (frame == null)
            {
                throw new ArgumentException("St1Frame is not WFrame.");
            }
            if (frame.Data == null)
            {
                throw new ArgumentException("St1Frame doesn't contain any data.");
            }

            // The layout is byte 0 HW, byte 1 SW, the SIM number from offset 2, the serial number
            // at 12, RSSI at 16, LAC at 17 and CID at 19 through byte 20. That gives exactly 21
            // bytes; any other length, shorter or longer, is rejected.
            if (frame.Data.Length != 21)
            {
                throw new ArgumentException("St1Frame data isn't long enough.");
            }
            // HW OD = HEX(0x08) = DEC(8) , OD(x.0), gdzie x to wersja HW. HEX(0x08) oznacza => OD:8.0
            this._hw = frame.Data[0];

            // SW OD = HEX(0x08) = DEC(8) , OD(x.0), gdzie x to wersja SW. HEX(0x08) oznacza => OD:8.0
            this.Sw = frame.Data[1];

            // Montażowy
            this.SimCardNumber = Bcd.BcdToDecimalWithStopByte(frame.Data, 2, 10, true).ToString(CultureInfo.InvariantCulture);

            // Warszatowy
            this.SerialNumber = frame.Data.ToUInt32(12);

            // Fabryczny
            this.DeviceNumber = this.SerialNumber.ToString(CultureInfo.InvariantCulture);

            // RSSI
            this.Rssi = (SByte)frame.Data[16];

            // LAC
            this.Lac = frame.Data.ToUInt16(17, false);

            // CID
            this.Cid = frame.Data.ToUInt16(19, false);
        }

        protected override DeviceDateAndTime OnGetDeviceDateTime()
        {
            // Returns null when GetReadRegister yields no Rtc register.
            var rtc = (Rtc)this.Registers.GetReadRegister(RegisterCodes.Rtc);
            if (rtc != null)
            {
                return new DeviceDateAndTime(date: rtc.Value.DateTime, timeOfDay: rtc.Value.TimeOfDay);
            }

            return null;
        }

        protected override ReadData OnGetInstantRead(DateTime readDate)
        {
            // Parameters come from whatever the register collection reports, stamped with the
            // caller's readDate.
            List<ParameterBase> parameters = Registers.OnGetInstantReadParameters();
            return new ReadData(readDate, ReadTypes.Instant, parameters);
        }

        protected override ReadData[] OnGetLoggedReads(DateTime readDate, bool isSureReading)
        {
            // readDate and isSureReading are not used; the result is the decoded sample buffer, or
            // null when there is none.
            var samplesBuffer = (SamplesBuffer)this.Registers.GetReadRegister(RegisterCodes.SamplesBuffer);
            if (samplesBuffer != null)
            {
                return samplesBuffer.Value;
            }
            else
                return null;
        }

        protected override void OnGetEventsDetails(DateTime readDate, EventsCollection collection)
        {
            if (this.Registers == null)
                return;
            Registers.GetEventsDetails(readDate, collection);
        }

        protected override bool OnAreLoggedReadsReceived()
        {
            // Uses the same GetReadRegister lookup as OnGetLoggedReads, so true here means that
            // method has a buffer to return.
            return this.Registers.GetReadRegister(RegisterCodes.SamplesBuffer) != null;
        }

        protected override void OnDecode(FrameBase frame)
        {
            // The cast throws if a frame of another type is passed.
            Decode((Frame)frame);
        }

        public override TypeOfConfigurationSecurity ConfigurationSecurity
        {
            get { return TypeOfConfigurationSecurity.None; }
        }

        public sealed override ICollection<byte> AvailableRegistersToAlarms
        {
            get
            {
                if (this.Registers == null)
                {
                    // Returns an empty collection rather than null when there is no register
                    // collection.
                    return ArrayExtension.Empty;
                }

                return this.Registers.AlarmsRegistersNumbers;
            }
        }

        protected override AT.Communication.Registers.RegistersCollection GetRegisters()
        {
            // Provides the concrete register collection this device uses.
            return new RegistersCollection();
        }

        /// <summary>
        /// Raw data is ignored here; replies are handled through the frame callbacks above.
        /// </summary>
        protected override void ServeData(byte[] dataReceived)
        {
        }

        protected override void OnGetAvailableEvents(HashSet<EventTypes> events)
        {
            // The set is filled from the static DeviceActualEvents configuration, not from what
            // the device has reported; the HashSet drops duplicates already present.
            foreach (var eventType in DeviceActualEvents.EventsConfiguration.EventsTypes)
            {
                events.Add(eventType);
            }
        }
    }
}
