using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses;
using AT.Communication.Protocols.CommandsData;
using AT.Communication.Registers.Coders;
using AT.Prototypes;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc
{
    /// <summary>
    /// Adds NFC frame building and decoding to the base terminal device. NFC state exists only
    /// between SetNfcModeOn and SetNfcModeOff.
    /// </summary>
    public class Device : APT_N169_UT_1.Device
    {
        /// <summary>
        /// M field will be updated after ReadDevice or WriteDevice
        /// </summary>
        public byte[] Mfield { get; protected set; }

        /// <summary>
        /// A field will be updated after ReadDevice or WriteDevice
        /// </summary>
        public byte[] Afield { get; protected set; }
        /// <summary>
        /// W byte field will be updated after ReadDevice or WriteDevice
        /// </summary>
        public byte Wbyte { get; protected set; }
        /// <summary>
        /// M byte will be updated after ReadDevice or WriteDevice
        /// </summary>
        public byte Mbyte { get; protected set; }

        /// <summary>
        /// On nfc errors received event will be fired after commands: R3, R4, R5, R8, R54, R56, R59, R60
        /// </summary>
        public event AT.Prototypes.EventHandler<List<NfcVErrorCodes>> OnErrorsReceived;
        /// <summary>
        /// On registers writed event will be fired after command R63
        /// </summary>
        public event AT.Prototypes.EventHandler<byte[]> OnRegistersWrited;

        public INfcVDataSource NfcVDataSource { get; private set; }
        public bool IsNfcMode { get; private set; }


        public void SetNfcModeOn(INfcVDataSource nfcDataSource)
        {
            // A second call while already on is ignored, so the first data source stays in use and
            // the new argument is dropped.
            if (IsNfcMode)
                return;

            NfcVDataSource = nfcDataSource;

            IsNfcMode = true;
        }

        public void SetNfcModeOff()
        {
            // Does nothing when already off, so the call from OnDisposing never disposes the data
            // source twice.
            if (!IsNfcMode)
                return;

            // Once NFC mode is on, the device owns the data source and disposes it here.
            NfcVDataSource.Dispose();
            NfcVDataSource = null;
            IsNfcMode = false;

            // All listeners are detached, so subscribers must subscribe again after NFC mode is
            // turned back on.
            OnErrorsReceived = null;
            OnRegistersWrited = null;
        }

        /// <summary>
        /// Decoding commands R5, R7, R9 which has no length in encoded data
        /// </summary>
        /// <param name="response">Command for decoding</param>
        /// <param name="withLength">With or without length</param>
        public void Decode(CommandDataResponse<byte, byte> response, bool withLength = true)
        {
            // Failures are not thrown to the caller. They are stored in Error, and the remaining
            // steps are skipped.
            try
            {
                if (response == null)
                    throw new ArgumentNullException("response");
                if (response.IsResponse == false)
                    throw new ArgumentException("response isn't response");

                var cmdId = response.Code;

                switch (cmdId)
                {
                    case 1:
                        // withLength picks the coder whose encoding has a length for each
                        // register.
                        var coder = withLength
                            ? new RegisterCoderWithLength(false)
                            : new RegisterCoder(false);

                        coder.Decode(Registers, response.EncodedData);

                        // Some registers may already be decoded into Registers when this is
                        // thrown.
                        if (coder.HasRegistersWithErrors)
                            throw new Exception("Register decode exception");

                        break;
                    case 2:
                    case 3:
                        // Codes 2 and 3 confirm a write, and listeners get the encoded data
                        // unchanged.
                        if (OnRegistersWrited != null)
                            OnRegistersWrited(this, response.EncodedData);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("response");
                }

                // Status is checked only after decoding. Registers are updated and write events
                // fire even when the status is non-zero, which then still ends in Error.
                if (response.StatusCode != 0)
                    throw new Exception($"Response 0x{cmdId:X2} has status:  0x{response.StatusCode:X2}");
            }
            catch (Exception exception)
            {
                Error = exception;
            }
        }

        /// <summary>
        /// Decoding NFC response commands R3, R4, R5, R8, R54, R56, R59, R60 which uses param errorCode
        /// </summary>
        /// <param name="response">Response for decoding</param>
        public void DecodeErrors(N169ResponseBase response)
        {
            // With no listener attached, the frame is not parsed at all.
            if (OnErrorsReceived == null)
                return;

            var data = response.EncodedData;
            if (data == null || data.Length == 0)
                return;

            var errorsCount = data[0];

            var errors = new List<NfcVErrorCodes>();

            for (var i = Math.Min(errorsCount, data.Length - 1); i > 1; i--)
                errors.Add((NfcVErrorCodes) data[i]);

            for (var i = response.EncodedData.Length - 1; i > errorsCount; i--)
                errors.Add((NfcVErrorCodes) response.EncodedData[i]);

            OnErrorsReceived(this, errors);
        }

        /// <summary>
        /// Decoding response got by NFC (commands R3 R4 R5 R7 R8 R9 R54 R56 R59 R60 R63)
        /// </summary>
        /// <param name="nfcFrame">Got nfc frame</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void DecodeNfcFrame(NfcVFrame nfcFrame)
        {
            if (nfcFrame == null)
                throw new ArgumentNullException("nfcFrame");

            // RadioNumber is derived from the A field of every decoded frame.
            RadioNumber = DecodeAField(nfcFrame.AField);

            Mfield = nfcFrame.MField;
            Afield = nfcFrame.AField;
            Wbyte = nfcFrame.W;
            Mbyte = nfcFrame.M;

            // NFC frames carry register data without lengths, hence false. A cast failure here
            // throws outside Decode's catch.
            Decode((N169ResponseBase)nfcFrame.CommandData, false);
        }

        public NfcVFrame GetNfcFrameReadCommand(IEnumerable<byte> numbersOfRegistersToRead)
        {
            var command = new Protocols.AptN169Ut1NfcV.Commands.Requests.ReadDevice
            {
                N169FrameData = numbersOfRegistersToRead.ToArray()
            };
            var frame = new NfcVFrame(command);

            return frame;
        }

        public NfcVFrame GetNfcFrameWriteCommand(IEnumerable<byte> numbersOfRegistersToWrite)
        {
            var command = new Protocols.AptN169Ut1NfcV.Commands.Requests.WriteDevice();

            // Requested numbers not found in Registers are skipped. The order follows Registers,
            // not the request.
            var registers = Registers
                .Registers
                .Where(r => numbersOfRegistersToWrite.Contains(r.Number))
                .ToList();
            var data = new List<byte>();
            foreach (var register in registers)
            {
                // One rejected register aborts the whole frame, so no partial frame is returned.
                if (register.IsReadOnly)
                    throw new NotSupportedException($"Register {register.Number} is read-only");
                // Register 5 is accepted only by GetNfcFrameWriteClockCommand.
                if (register.Number == 5)
                    throw new NotSupportedException("Writing ClockMbus6B must use WriteClock command");
                // Each register is its number followed by its data. For example, register 7 with
                // data 01 02 gives 07 01 02.
                var registerData = new List<byte> { register.Number };
                registerData.AddRange(register.Data);

                data.AddRange(registerData);
            }

            command.N169FrameData = data.ToArray();

            var frame = new NfcVFrame(command);

            return frame;
        }

        public NfcVFrame GetNfcFrameWriteClockCommand()
        {
            var command = new WriteClockToDevice();

            var register = Registers.Registers.FirstOrDefault(r => r.Number == 5);
            if (register == null)
                throw new Exception("Cannot get ClockMbus6B register");
            // This uses the same number-then-data layout as the write command, but with register 5
            // only.
            var registerData = new List<byte> { 5 };
            registerData.AddRange(register.Data);

            command.N169FrameData = registerData.ToArray();

            var frame = new NfcVFrame(command);

            return frame;
        }

        protected override void OnDisposing()
        {
            // Releases the data source and the listeners before base disposal.
            SetNfcModeOff();

            base.OnDisposing();
        }
    }
}
