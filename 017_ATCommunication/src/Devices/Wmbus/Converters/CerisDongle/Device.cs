/*
 * Drives a Ceris dongle, or the CerisBtUsb/Net0 variant when isCerisDongle is false, as a
 * request/response communication device. Public methods build command frames and pass them to
 * RunRequest; completion callbacks chain follow-up requests so that long endpoint lists go out in
 * batches before a final configuration or read command. Incoming bytes arrive in
 * DataSource_OnDataReceived: the dongle variant parses each chunk directly, while the other
 * variant first reassembles Net0 frames and then parses each one. ProcessDataReceived splits bytes
 * into command frames and wM-Bus frames, offers each to the active Transaction objects under
 * TransactionSync, and also raises ReadReceived for wM-Bus frames. The _isCerisDongle flag chooses
 * the frame classes, transaction class, CRC handling and frame lengths throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Apt.Utils.Checksum;
using AT.Communication.Protocols.CerisBtUsb;
using AT.Communication.Protocols.CerisDongle;
using AT.Communication.Protocols.CerisDongle.Commands;
using AT.Communication.Protocols.CerisDongle.Commands.Commands;
using AT.Communication.Protocols.CerisDongle.Data;
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.Net0;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using Apt.Utils.Conversion;
using AT.Models.Devices.Models;
using AT.Prototypes;
using Apt.Utils;
using Frame = AT.Communication.Protocols.Wmbus.Frame;

namespace AT.Communication.Devices.Wmbus.Converters.CerisDongle
{
    public class Device : CommunicationDeviceBase<
        FrameBase,
        FrameBase,
        TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>,
        TransactionCompletedArgs<FrameBase>>
    {
        /// <summary>
        /// Set once in the constructor. True selects CerisDongle frames and Transaction with no CRC
        /// checks on receive; false selects CerisBtUsb frames, Net0Transaction, Net0 reassembly and
        /// CRC checking.
        /// </summary>
        private readonly bool _isCerisDongle;

        public Device(IDataSource dataSource, TimeSpan timeout, bool isCerisDongle = true)
        {
            _isCerisDongle = isCerisDongle;
            Initialize(dataSource, timeout);
        }

        public override byte Hw { get { return (byte)CerisDongleModels.Hw1; } }
        public override byte Sw { get; set; }
        public override Models.Devices.Types Type
        {
            get
            {
                return _isCerisDongle
                    ? Models.Devices.Types.CerisDongle
                    : Models.Devices.Types.CerisDongleUsb;
            }
        }

        public uint RadioNumber
        {
            // Stored only as the four AField bytes in BCD; there is no separate backing number.
            get { return Bcd.ToUInt32(AField, 0, true); }
            set { AField = Bcd.GetBytes(value, true, 4); }
        }

        private byte[] _aField;
        /// <summary>
        /// The getter never returns null: when unset it hands out a new zeroed array each time, so
        /// writes into that array are lost. The setter turns null into zeros and resizes other
        /// lengths to exactly 4, which truncates or zero-pads a copy; a four-byte array is kept by
        /// reference.
        /// </summary>
        public byte[] AField
        {
            get { return _aField ?? new byte[4]; }
            set
            {
                if (value == null)
                {
                    _aField = new byte[4];
                    return;
                }
                if(value.Length != 4) Array.Resize(ref value, 4);
                _aField = value;
            }
        }

        /// <summary>
        /// Raised for every parsed wM-Bus frame, whether or not a transaction accepted it, and on a
        /// worker task rather than the caller's thread.
        /// </summary>
        public event AT.Prototypes.EventHandler<Frame> ReadReceived;

        /// <summary>
        /// Net0 reassembly state for the non-dongle variant: incoming segments, frames cut from
        /// them, and the unfinished tail carried to the next chunk. All three are touched only
        /// under lock(_frames).
        /// </summary>
        private List<byte[]> _dataSegments = new List<byte[]>();
        private List<byte[]> _frames = new List<byte[]>();
        private Protocols.Net0.Frame.Reminder _remainder = new Protocols.Net0.Frame.Reminder();

        public void ConfigureHcas(IEnumerable<EndPointData> endPoints, AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data.Configuration configuration, byte sleep, bool sleepTillEndOfDay)
        {
            if (endPoints == null) throw new ArgumentNullException("endPoints");
            if (configuration == null) throw new ArgumentNullException("configuration");
            var endPointsList = endPoints.OrderBy(endPoint => endPoint.Sn).ToList();

            // Counts the endpoints not yet confirmed; each successful batch is taken to have
            // consumed three.
            var remainingEndPoints = endPointsList.Count;
            TaskCompletedEventHandler<TransactionCompletedArgs<FrameBase>, FrameBase> callback = null;
            callback = args =>
            {
                if (args.CompletedSuccesful)
                {
                    // Example with 7 endpoints: the first request sends all 7; success leaves 4,
                    // so Skip(3) sends 4; success leaves 1, so Skip(6) sends 1; success leaves -2,
                    // so HcaConfiguration follows. A failed transaction ends the chain silently.
                    // With no endpoints, an empty list is sent first and HcaConfiguration follows.
                    remainingEndPoints -= 3;
                    if (remainingEndPoints > 0)
                    {
                        RunRequest(CreateFrame(new SendConfigurations(endPointsList.Skip(endPointsList.Count - remainingEndPoints).ToList())), callback);
                    }
                    else
                    {
                        // Without sleepTillEndOfDay the top bit of sleep is cleared (0x85 becomes
                        // 0x05); with it the byte passes unchanged.
                        RunRequest(CreateFrame(new HcaConfiguration(configuration, unchecked((byte)(sleep & (sleepTillEndOfDay ? 0xff : 0x7f))), 0)));
                    }
                }
            };
            // The callback is passed again on every batch but not on the final HcaConfiguration,
            // which ends the chain.
            RunRequest(CreateFrame(new SendConfigurations(endPointsList)), callback);
        }

        public void ReadFrames(IEnumerable<EndPointToRead> endPoints, FramesToRead framesToRead, byte sleep, bool sleepTillEndOfDay, DateTime? dateTime)
        {
            if (endPoints == null) throw new ArgumentNullException("endPoints");

            var endPointsList = endPoints.OrderBy(endPoint => endPoint.Sn).ToList();

            TaskCompletedEventHandler<TransactionCompletedArgs<FrameBase>, FrameBase> callback = null;
            callback = args =>
                {
                    if (args.CompletedSuccesful)
                    {
                        // Batches of nine: 20 endpoints are sent as 20, then Skip(9) leaves 11,
                        // then 2, after which RdoAndTimeSynchronization follows. The sleep byte
                        // keeps the low 7 bits of sleep and sets 0x80 for sleepTillEndOfDay, so
                        // sleep 10 with true becomes 0x8A.
                        var sendEndPointFrame = args.Request.CommandData as SendEndPointsToRead;
                        if(sendEndPointFrame!=null && sendEndPointFrame.SnList.Count > 9 )
                            RunRequest(CreateFrame(new SendEndPointsToRead(sendEndPointFrame.SnList.Skip(9).ToList())), callback);
                        else
                            RunRequest(CreateFrame(new RdoAndTimeSynchronization(
                            unchecked((byte)((sleep & 0x7f) | (sleepTillEndOfDay ? 0x80 : 0x00))),
                            0, 0, dateTime, framesToRead, false)));
                    }
                };
            RunRequest(CreateFrame(new SendEndPointsToRead(endPointsList)), callback);
        }

        public void ReadDongleConfiguration()
        {
            RunRequest(CreateFrame(new ReadDongleConfiguration()));
        }

        public void WriteDongleConfiguration(Configuration configuration)
        {
            RunRequest(CreateFrame(new WriteDongleConfiguration(configuration)));
        }

        public void SwitchDeviceMode(DeviceMode mode)
        {
            // Any other mode is ignored without a request.
            if(mode != DeviceMode.WalkBy && mode != DeviceMode.Wmbus)
                return;
            // Read-modify-write: the current configuration is read first so that only the Wmbus
            // encoding flag changes when it is written back.
            RunRequest(CreateFrame(new ReadDongleConfiguration()), transaction=>ReadDongleConfigurationCallback(mode, transaction));
        }

        public void ClearList()
        {
            // The dongle variant builds and runs a Transaction directly instead of going through
            // RunRequest.
            if (_isCerisDongle)
            {
                new Transaction(CreateFrame(new ClearList()), Timeout, DataSource).Run();
                return;
            }
            RunRequest(CreateFrame(new ClearList()));
        }

        public void SendWmbusFrame(Frame frame)
        {
            if(frame == null) throw new ArgumentNullException("frame");
            if (frame.ApplicationData == null)
            {
                frame.DecodeApplicationData();
            }

            // Stamps this device's Hw, Sw, manufacturer text and AField into the header, then
            // re-encodes it so the changes reach the bytes that are sent. The AField is copied
            // into the header's existing array, so it is set only when the header already has one.
            if (frame.Header != null)
            {
                frame.Header.Hw = Hw;
                frame.Header.Sw = Sw;
                frame.Header.MField = "APT";
                if (frame.Header.AField != null)
                    Array.Copy(AField, frame.Header.AField, 4);
                frame.Header.Encode();
            }

            //WMBus framy mają crc dopiero od CI, z H ->  bez CRC
            frame.HasCrc = !_isCerisDongle;
                                
            RunRequest(frame);
                        
        }

        /// <summary>
        /// A missing response or a response that is not a ReadDongleConfiguration does nothing. A
        /// write is sent only when the Wmbus flag differs from the requested mode, so a repeated
        /// switch costs a single read.
        /// </summary>
        private void ReadDongleConfigurationCallback(DeviceMode mode, TransactionCompletedArgs<FrameBase> transaction)
        {
            if (transaction.Response != null)
            {
                var readDongleConfiguration = transaction.Response.CommandData as Protocols.CerisDongle.Commands.Responses.ReadDongleConfiguration;
                if (readDongleConfiguration != null && readDongleConfiguration.Configuration != null)
                {
                    switch (mode)
                    {
                        case DeviceMode.WalkBy:
                            if (readDongleConfiguration.Configuration.RfDataEncoding.HasFlag(RfDataEncoding.Wmbus))
                            {
                                readDongleConfiguration.Configuration.RfDataEncoding &= ~RfDataEncoding.Wmbus;
                                RunRequest(CreateFrame(new WriteDongleConfiguration(readDongleConfiguration.Configuration)));
                            }
                            break;
                        case DeviceMode.Wmbus:
                            if (!readDongleConfiguration.Configuration.RfDataEncoding.HasFlag(RfDataEncoding.Wmbus))
                            {
                                readDongleConfiguration.Configuration.RfDataEncoding |= RfDataEncoding.Wmbus;
                                RunRequest(CreateFrame(new WriteDongleConfiguration(readDongleConfiguration.Configuration)));
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the frame class by variant; both overloads return the CerisBtUsb frame when
        /// _isCerisDongle is false.
        /// </summary>
        private Protocols.CerisDongle.Frame CreateFrame(byte[] receivedData)
        {
            if (!_isCerisDongle)
            {
                return new Protocols.CerisBtUsb.Frame(receivedData);
            }
            return new Protocols.CerisDongle.Frame(receivedData);
        }

        private Protocols.CerisDongle.Frame CreateFrame(ICommand command)
        {
            if (!_isCerisDongle)
            {
                return new Protocols.CerisBtUsb.Frame(command);
            }
            return new Protocols.CerisDongle.Frame(command);
        }

        /// <summary>
        /// Every request is reported as runnable, whatever is active; responses are matched to
        /// their own transaction by ReceiveResponse.
        /// </summary>
        protected override bool CanRunNextRequest(FrameBase requestToRun, List<TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>> currentlyActiveTransactions)
        {
            return true;
        }

        protected override TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>> GetTransaction(FrameBase request, TimeSpan timeout)
        {
            // The Net0 variant uses Net0Transaction, which adds a CRC and Net0 encoding on send;
            // receiving is handled the same way for both.
            return _isCerisDongle ? new Transaction(request, timeout, DataSource) : (TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>)new Net0Transaction(request, timeout, DataSource);
        }

        private void Initialize(IDataSource dataSource, TimeSpan timeout)
        {
            base.Initialize(dataSource, timeout);
            // Every chunk from the data source reaches DataSource_OnDataReceived until OnDisposing
            // removes this handler.
            DataSource.OnDataReceived += DataSource_OnDataReceived;
        }

        private readonly Crc16 _crc = new Crc16();
        private void DataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            // Dongle chunks are parsed each on its own task, so several chunks can be parsed at
            // once; Transactions is touched only under TransactionSync.
            if (_isCerisDongle)
            {
                Task.Factory.StartNew(ProcessDataReceived, dataReceived);
            }
            else
            {
                // Net0 data can be split across chunks, so it is reassembled into whole frames
                // before parsing.
                Net0FrameReceived(dataReceived);
            }
        }

        private void ProcessDataReceived(object state)
        {
            var receivedBytes = (byte[])state;
            int index = 0;
            // Scans the buffer from the front; every branch either advances index past a
            // recognised frame, advances it one byte, or stops scanning.
            while (index < receivedBytes.Length)
            {
                // A command frame starts with a fixed three-byte prefix and needs at least two
                // more bytes, which GetBytesToSkip reads to choose the length.
                if (receivedBytes.Length >= index + 5 &&
                    receivedBytes[index] == 0x41 && receivedBytes[index + 1] == 0x54 && receivedBytes[index + 2] == 0x5E)
                {
                    var bytesToSkip = GetBytesToSkip(receivedBytes, index);
                    // The Net0 variant carries two extra bytes per command frame, and these fall
                    // inside the range that the CRC check covers.
                    if (!_isCerisDongle) bytesToSkip += 2;
                    // An incomplete frame or a failed CRC stops scanning; the rest of this buffer
                    // is dropped rather than searched byte by byte.
                    if (index + bytesToSkip <= receivedBytes.Length)
                    {
                        if (_isCerisDongle || _crc.CheckCrc(receivedBytes, index, bytesToSkip))
                        {
                            var frame = CreateFrame(ArrayExtension.GetSubArray(receivedBytes, index, bytesToSkip));
                            index += bytesToSkip;

                            // Any stops at the first transaction whose ReceiveResponse returns
                            // true, so each frame reaches at most one transaction.
                            lock (TransactionSync)
                                Transactions.Any(transaction => ((Transaction)transaction).ReceiveResponse(frame));
                        }
                        else
                            break;
                    }
                    else
                        break;
                }
                else
                {
                    var isNet0 = !_isCerisDongle;
                    // For the Net0 variant the candidate wM-Bus frame length includes block CRCs
                    // (withCrc is true).
                    var wmbusFrameData = WmbusFrameHelper.TryGetWmbusFrameData(receivedBytes, index, isNet0);
                    if (wmbusFrameData != null)
                    {
                        // For the Net0 variant, the frame plus the three bytes after it must reach
                        // the end of the buffer and pass the CRC check over those bytes; otherwise
                        // scanning stops.
                        if(_isCerisDongle || (!(index + wmbusFrameData.Length + 3 < receivedBytes.Length) && _crc.CheckCrc(receivedBytes, index, wmbusFrameData.Length + 3)))
                        {
                            var frame = new Protocols.Wmbus.Frame(wmbusFrameData, isNet0);

                            // Index then moves past the frame, one trailing CRC byte and, for
                            // Net0, two further bytes: a 47-byte frame takes 48 bytes on the
                            // dongle and 50 on Net0.
                            index += wmbusFrameData.Length;

                            //Suma kontrolna w slave polaczonym przez kabel jest wysylana jako ostatnia
                            index += 1 /*crc*/;
                            if (!_isCerisDongle)
                            {
                                index += 2; //3A 0D
                            }

                            lock (TransactionSync)
                                Transactions.Any(
                                    transaction =>
                                    ((Transaction)transaction).ReceiveResponse(frame));
                            // Raised after the transactions had their chance, even when one
                            // accepted the frame.
                            OnReadReceived(frame);
                            
                        }
                        else
                            break;
                    }
                    else
                    {
                        // No frame starts here, so the scan resynchronises one byte later.
                        index++;
                    }
                }
            } 
        }

        private void Net0FrameReceived(byte[] dataReceived)
        {
            lock (_frames)
            {
                _dataSegments.Add(dataReceived);
                // FindRawFrames works on the fields by reference: it can consume segments, add
                // complete frames to _frames and keep a partial frame in _remainder for the next
                // chunk.
                Protocols.Net0.Frame.FindRawFrames(ref _dataSegments, ref _frames, ref _remainder);

                foreach (var frame in _frames)
                {
                    // Each complete Net0 frame is parsed on its own task, then the list is cleared
                    // so no frame is handed over twice.
                    Task.Factory.StartNew(ProcessDataReceived, frame);
                }
                _frames.Clear();
            }
        }

        private void OnReadReceived(Frame frame)
        {
            // Copying the delegate first keeps a concurrent unsubscribe from leaving a null
            // handler between the check and the call.
            var handler = ReadReceived;
            if (handler != null)
                handler(this, frame);
        }

        /// <summary>
        /// Command frame length from the two bytes after the prefix: RD frames take 41 bytes on the
        /// dongle and 53 on Net0, any other command takes 7. The caller adds 2 for Net0, giving 55
        /// and 9.
        /// </summary>
        private int GetBytesToSkip(byte[] receivedBytes, int index)
        {
            if (receivedBytes[index + 3] == 0x52 && receivedBytes[index + 4] == 0x44) //RD
            {
                if (_isCerisDongle)
                    return 7 + 34;
                return 7 + 38 + 8;
            }
            return 7;
        }

        protected override void OnDisposing()
        {
            // Drops all subscribers and unhooks from the data source before the base class
            // disposes.
            ReadReceived = null;
            DataSource.OnDataReceived -= DataSource_OnDataReceived;
            base.OnDisposing();
        }
    }

    /// <summary>
    /// Outgoing side of the Net0 variant; receiving is inherited unchanged from Transaction.
    /// </summary>
    internal class Net0Transaction : Transaction
    {
        private static readonly byte[] WmbusFramePrefix = BitConverterExtension.GetBytes("AT^KS");

        private readonly Crc16 _crc = new Crc16();

        public Net0Transaction(FrameBase request, TimeSpan timeout, IDataSource dataSource) : base(request, timeout, dataSource)
        {

        }

        protected override void SendData(byte[] dataToSend)
        {
            // Frame here is the wM-Bus frame alias, so only wM-Bus requests get the AT^KS prefix;
            // command frames are sent as encoded. A CRC is then appended to the result and the
            // whole is Net0-encoded.
            if (Request is Frame)
                dataToSend = ArrayExtension.Merge(WmbusFramePrefix, dataToSend);

            //Dolączam sumę kontrolną i koduję ramkę do forme Net0
            base.SendData(Protocols.Net0.Frame.EncodeStatic(_crc.AppendCrc(dataToSend)));
        }
    }

    /// <summary>
    /// Raw bytes are not parsed here: OnDataRecived ignores data and GetResponse throws;
    /// Device.ProcessDataReceived parses frames and hands them in through ReceiveResponse.
    /// </summary>
    internal class Transaction: TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>
    {
        public Transaction(FrameBase request, TimeSpan timeout, IDataSource dataSource) : base(request, timeout, dataSource)
        {

        }

        protected override void OnDataRecived(byte[] dataReceived)
        {

        }

        protected override bool IsBufferingData
        {
            get { return false; }
        }

        protected override FrameBase GetResponse(byte[] dataReceived, FrameBase request) { throw new NotSupportedException(); }

        /// <summary>
        /// Returns true only when the frame matches this transaction's request and has been passed
        /// to OnFrameReceived; the true result is what stops the caller's Any loop.
        /// </summary>
        internal bool ReceiveResponse(FrameBase response)
        {
            FrameBase request = Request;
            if(request == null)
                return false;
            response = CheckResponse(response, request);
            if (response == null)
                return false;
            OnFrameReceived(response);
            return true;
        }

        private FrameBase CheckResponse(FrameBase response, FrameBase request)
        {
            var ceris = request as Protocols.CerisDongle.Frame;
            if (ceris != null)
            {
                var responseFrame = response as Protocols.CerisDongle.Frame;

                var responseCommand = (responseFrame?.CommandData as ICommand)?.Command;
                // A command response is accepted when its command equals the request's or its
                // mapped reply, so a WR request accepts WR or WROK. A response that is not a
                // CerisDongle frame has no command and is rejected as a null frame.
                if (!string.Equals((ceris.CommandData as ICommand)?.Command, responseCommand))
                    if (!string.Equals(GetExpectedResponse((ceris.CommandData as ICommand)?.Command), responseCommand))
                        return null;

                return responseFrame;
            }

            var wmbus = request as Protocols.Wmbus.Frame;
            if (wmbus != null)
            {
                var responseFrame = response as Protocols.Wmbus.Frame;

                // Only wM-Bus requests with a long application header can be matched, since the
                // address to compare comes from that header.
                var longHeader = wmbus.ApplicationData.Header as LongHeader;
                if (longHeader == null)
                    return null;

                // The reply's data-link header must carry the same address, and frames with
                // C-field 0x44 are never taken as replies.
                if (responseFrame != null && AddressesAreEqual(longHeader, responseFrame.Header) && responseFrame.Header.CField != 0x44)
                    return responseFrame;
            }

            return null;
        }

        /// <summary>
        /// Compares manufacturer with MField, meter type with Hw and identification number with
        /// AField; all three must match.
        /// </summary>
        private static bool AddressesAreEqual(LongHeader longHeader, Protocols.Wmbus.DataLinkLayer.Header header)
        {
            return string.Equals(longHeader.Manufacturer, header.MField)
                   && (byte) longHeader.MeterType == header.Hw
                   && ArrayExtension.AreEqual(longHeader.IdentyficationNumber, header.AField);
        }

        /// <summary>
        /// Maps a request command to the reply it expects; RD answers with RD itself, SK and SR
        /// share SNOK, and unknown commands give null.
        /// </summary>
        private static string GetExpectedResponse(string command)
        {
            switch (command)
            {
                case "CH":
                    return "CHOK";
                case "CM":
                    return "CMOK";
                case "SH":
                    return "SHOK";
                    
                case "RD": 
                    return "RD";
                case "WR":
                    return "WROK";

                case "SK":
                case "SR":
                    return "SNOK";
            }

            return null;
        }
    }

    /// <summary>
    /// Recognises a wM-Bus frame at a position in a byte buffer from its L-field and C-field.
    /// </summary>
    public class WmbusFrameHelper
    {
        private const byte FcbBit = 0x20;

        /// <summary>
        /// Accepted values for the second byte of a frame; a byte not in this set means no wM-Bus
        /// frame starts at that position.
        /// </summary>
        private static readonly HashSet<byte> _cfieldTypes = new HashSet<byte>
            {
            0x40, // Cfileld for SND_NKE
					0x43,
                    0x53,
                    0x73,
					0x5A,
                    0x7A,
                    0x5B,
                    0x7B,
                    
                    0x00,
                    0x06,
                    0x44,
                    0x46,
                    0x47,
                    0x48,
                    0x00,
                    0x08,

                    0xE5 // ACK - CF for ACKNOWLEDGE
            };


        /// <summary>
        /// The first byte is read as the L-field. The length and bounds checks run before
        /// data[index+1] is read, so that read stays inside the array. The strict &lt; leaves at
        /// least one byte after the frame, which the caller steps over as CRC.
        /// </summary>
        public static byte[] TryGetWmbusFrameData(byte[] data, int index, bool withCrc)
        {
            int length = GetExpectedWmbusFrameLength(data[index], withCrc);
            int minLength = GetMinWmbusFrameLength(withCrc);
            if(length >= minLength && ((index + length) < data.Length) && IsCField(data[index+1]))
                return ArrayExtension.GetSubArray(data, index, length);
            return null;
        }

        private static bool IsCField(byte value)
        {
            return _cfieldTypes.Contains(value);
        }

        private static int GetExpectedWmbusFrameLength(int lField, bool hasCrc)
        {
            int crcCount = hasCrc ? 2 : 0;
            // One CRC pair for the first block and one per started 16 bytes after the first 9. For
            // L = 46 with CRC: ceil(37/16) = 3, plus 1 gives 4 pairs, so 8 CRC bytes and 46 + 8 +
            // 1 = 55 bytes. Without CRC the length is 47.
            int nrOfAdditionalCrc = (int)(Math.Ceiling((float)(lField-9)/16)+1) * crcCount;

            return lField + nrOfAdditionalCrc + 1;
        }

        private static int GetMinWmbusFrameLength(bool hasCrc)
        {
            int crcCount = hasCrc ? 2 : 0;

            // Smallest frame accepted: 15 bytes with CRC, 11 without.
            return 10 + crcCount + 1 + crcCount;
        }
    }
}
