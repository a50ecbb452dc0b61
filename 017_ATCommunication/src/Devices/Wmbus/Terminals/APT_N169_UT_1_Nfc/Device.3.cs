/*
 * Extends the APT N169 UT 1 terminal device so it can be read and written over an NFC-V link.
 * Outgoing NfcVFrame commands are built from the shared register set, and incoming frames are
 * unpacked into address fields and then into register values or write acknowledgements. NFC mode
 * must be switched on with a data source before use. Switching it off disposes that source and
 * drops all event subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures;
using AT.Communication.Protocols.AptN169Ut1NfcV;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Requests;
using AT.Communication.Protocols.CommandsData;
using AT.Prototypes;
using NfcVErrorCodes = AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc.NfcProcedures.NfcVErrorCodes;
using AT.Communication.Protocols.AptN169Ut1NfcV.Commands.Responses;
using AT.Communication.Registers.Coders;

namespace AT.Communication.Devices.Wmbus.Terminals.APT_N169_UT_1_Nfc
{
    public class Device : APT_N169_UT_1.Device
    {
        public byte[] Mfield { get; protected set; }
        public byte[] Afield { get; protected set; }
        public byte Wbyte { get; protected set; }
        public byte Mbyte { get; protected set; }
        public INfcVDataSource NfcVDataSource { get; private set; }
        public bool IsNfcMode { get; private set; }
        public event AT.Prototypes.EventHandler<List<NfcVErrorCodes>> OnErrorsReceived;
        public event AT.Prototypes.EventHandler<byte[]> OnRegistersWrited; 



        /// <summary>
        /// A second call while already on is ignored, so the first data source stays in use until
        /// SetNfcModeOff runs.
        /// </summary>
        public void SetNfcModeOn(INfcVDataSource nfcDataSource)
        {
            if (IsNfcMode)
                return;
            NfcVDataSource = nfcDataSource;
            IsNfcMode = true;
        }

        public void SetNfcModeOff()
        {
            if (!IsNfcMode)
                return;
            NfcVDataSource.Dispose();
            NfcVDataSource = null;
            IsNfcMode = false;
            // Clearing the handlers means subscribers must attach again after the next
            // SetNfcModeOn.
            OnErrorsReceived = null;
            OnRegistersWrited = null;
        }



        /// <summary>
        /// Never throws to the caller: any failure, including an unknown code or a nonzero status,
        /// is stored in Error instead, so callers must check Error after each call.
        /// </summary>
        public void Decode(CommandDataResponse<byte, byte> response, bool withLength = true)
        {
            try
            {
                if (response == null)
                    throw new ArgumentNullException("response");
                if (!response.IsResponse)
                    throw new ArgumentException("response isn't response");
                var code = response.Code;
                switch (code)
                {
                    case 1:
                        {
                            // withLength picks the coder; NFC frames pass false and get the plain
                            // RegisterCoder.
                            var coder = withLength ? (RegisterCoder) new RegisterCoderWithLength(isDecrypted: false) : new RegisterCoder(isDecrypted: false);
                            coder.Decode(Registers, response.EncodedData);
                            if (coder.HasRegistersWithErrors)
                                throw new Exception("Register decode exception");
                        }
                        break;
                    case 2:
                    case 3:
                        if (OnRegistersWrited != null)
                            OnRegistersWrited(this, response.EncodedData);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("response");
                }
                // The status is checked only after the payload was handled, so registers may
                // already be updated or the write event already raised when Error gets a status
                // failure.
                if (response.StatusCode != 0)
                    throw new Exception(string.Format("Response 0x{0:X2} has status:  0x{1:X2}", code, response.StatusCode));
            }
            catch (Exception exeption)
            {
                Error = exeption;
            }
        }

        /// <summary>
        /// Does nothing unless a handler is attached; empty data raises the event with an empty
        /// list.
        /// </summary>
        public void DecodeErrors(N169ResponseBase response)
        {
            if (OnErrorsReceived == null)
                return;

            // The first byte is a count, capped at the number of bytes after it. Example: data
            // {3,a,b,c,d} gives count 3; the first loop adds c then b and stops before index 1,
            // the second adds d, so the list is {c,b,d}.
            var count = response.EncodedData.Length == 0 ? 0 : Math.Min((int)response.EncodedData[0], response.EncodedData.Length - 1);
            var errorCodes = new List<NfcVErrorCodes>();
            for (int i = count; i > 1; i--)
            {
                errorCodes.Add((NfcVErrorCodes)(int)response.EncodedData[i]);
            }
            for (int i = response.EncodedData.Length - 1; i > count; i--)
            {
                errorCodes.Add((NfcVErrorCodes)(int)response.EncodedData[i]);
            }
            OnErrorsReceived(this, errorCodes);
        }


        public void DecodeNfcFrame(NfcVFrame nfcFrame)
        {
            if (nfcFrame == null)
                throw new ArgumentNullException("nfcFrame");
            // RadioNumber is taken from the A field before the payload is decoded, and the raw
            // frame fields are kept on the device.
            RadioNumber = DecodeAField(nfcFrame.AField);
            Mfield = nfcFrame.MField;
            Afield = nfcFrame.AField;
            Wbyte = nfcFrame.W;
            Mbyte = nfcFrame.M;
            Decode((N169ResponseBase)nfcFrame.CommandData, withLength: false);
        }




        public NfcVFrame GetNfcFrameReadCommand(IEnumerable<byte> numbersOfRegistersToRead)
        {
            return new NfcVFrame(new ReadDevice {N169FrameData = numbersOfRegistersToRead.ToArray()});
        }

        public NfcVFrame GetNfcFrameWriteCommand(IEnumerable<byte> numbersOfRegistersToWrite)
        {
            var command = new WriteDevice();
            // Registers come out in the order of the register set, not the requested order, and
            // numbers absent from the set are skipped without error.
            var registersForWrite = Registers.Registers.Where(r => numbersOfRegistersToWrite.Contains(r.Number)).ToList();
            var writeNumbersOfRegistersWithData = new List<byte>();
            foreach (var register in registersForWrite)
            {
                if (register.IsReadOnly)
                    throw new NotSupportedException(string.Format("Register {0} is read-only", register.Number));
                // The clock register 0x05 is refused here; GetNfcFrameWriteClockCommand builds its
                // frame instead.
                if (register.Number == 0x05)
                    throw new NotSupportedException("Writing ClockMbus6B must use WriteClock command");
                // Each register adds its number followed by its data, e.g. 0x10 with {1,2} then
                // 0x11 with {3} gives {0x10,1,2,0x11,3}.
                var toWrite = new List<byte> {register.Number};
                toWrite.AddRange(register.Data);
                writeNumbersOfRegistersWithData.AddRange(toWrite);
            }
            command.N169FrameData = writeNumbersOfRegistersWithData.ToArray();
            return new NfcVFrame(command);
        }

        public NfcVFrame GetNfcFrameWriteClockCommand()
        {
            var command = new WriteClockToDevice();
            var found = Registers.Registers.FirstOrDefault(r => r.Number == 0x05);
            if (found == null)
                throw new Exception("Cannot get ClockMbus6B register");
            // Same layout as a write frame, but only for 0x05: its number, then its current data.
            var numbersOfBytes = new List<byte> {0x05};
            numbersOfBytes.AddRange(found.Data);
            command.N169FrameData = numbersOfBytes.ToArray();
            return new NfcVFrame(command);
        }

        protected override void OnDisposing()
        {
            // NFC mode is turned off first so the data source is disposed and handlers dropped
            // before the base device is torn down.
            SetNfcModeOff();
            base.OnDisposing();
        }
    }
}
