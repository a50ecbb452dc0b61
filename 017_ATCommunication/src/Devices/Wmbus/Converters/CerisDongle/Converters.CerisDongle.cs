/*
 * Drives a configurator device over a data source and turns incoming bytes into command responses
 * and wM-Bus frames. A single flag chooses between two variants, and it affects frame classes,
 * transaction classes, CRC handling and how received data is split up. Public methods queue
 * command frames through RunRequest. Multi-step operations chain further requests from completion
 * callbacks. Received bytes are scanned on worker tasks, and each frame found is offered to the
 * active transactions under TransactionSync. wM-Bus frames are also raised through ReadReceived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AT.Communication.Protocols;
using AT.Communication.Protocols.Frames;
using AT.Conversion;
using AT.Communication.Protocols.Wmbus.DataLinkLayer;
using AT.Communication.Protocols.CerisDongle.Commands.Commands;
using AT.Communication.Protocols.Wmbus;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers.Data;
using AT.Communication.Protocols.Wmbus.ApplicationData.Headers;
using AT.Communication.Devices.Wmbus.Terminals.Ceris.Registers;
using AT.Checksum;

namespace AT.Communication.Devices.Wmbus.Converters.CerisDongle
{
    /// <summary>
    /// Transport device for both variants. Requests are always allowed to run, and responses are
    /// matched to transactions by content.
    /// </summary>
    public class Device : CommunicationDeviceBase<FrameBase, FrameBase, TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>, TransactionCompletedArgs<FrameBase>>
    {

        /// <summary>
        /// The flag is stored before Initialize runs, because Initialize subscribes the receive
        /// handler that reads it.
        /// </summary>
        public Device(Prototypes.IDataSource dataSource, TimeSpan timeout, bool isCerisDongle = true)
        {
            _isCerisDongle = isCerisDongle;
            Initialize(dataSource, timeout);
        }

        public override byte Hw => 0x31;
        public override byte Sw { get; set; }

        public override Models.Devices.Types Type
        {
            get
            {
                return _isCerisDongle ? Models.Devices.Types.BidirectionalStarPointUsbConfigurator : Models.Devices.Types.HostCollectorAdapterConfigurator;
            }
        }

        /// <summary>
        /// Decimal view of AField. The getter decodes its BCD bytes, and the setter writes the
        /// value back as four BCD bytes.
        /// </summary>
        public uint RadioNumber
        {
            get
            {
                return Bcd.ToUInt32(AField, 0, isLittleEndian: true);
            }
            set
            {
                AField = Bcd.GetBytes(value, isLittleEndian: true, length: 4);
            }
        }

        /// <summary>
        /// Always four bytes. A null value is replaced by four zero bytes. Any other length is
        /// resized, which pads with zeros or truncates: a 6-byte array keeps its first four bytes.
        /// </summary>
        public byte[] AField
        {
            get
            {
                return _aField ?? new byte[4];
            }
            set
            {
                if (value == null)
                {
                    _aField = new byte[4];
                    return;
                }
                if (value.Length != 4)
                {
                    Array.Resize(ref value, 4);
                }
                _aField = value;
            }
        }

        public event Prototypes.EventHandler<Protocols.Wmbus.Frame> ReadReceived;

        /// <summary>
        /// Sends the endpoint configurations in SN order, then sends the HCA configuration once the
        /// endpoint count is used up.
        /// </summary>
        public void ConfigureHcas(IEnumerable<Protocols.CerisDongle.Data.EndPointData> endPoints, Terminals.Ceris.Registers.Data.Configuration configuration, byte sleep, bool sleepTillEndOfDay)
        {
            if (endPoints == null)
            {
                throw new ArgumentNullException(nameof(endPoints));
            }

            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            var endPointsList = endPoints.OrderBy(endPoint => endPoint.Sn).ToList();
            var remainingEndPoints = endPointsList.Count;

            // Declared null first so the lambda can pass itself to the next RunRequest.
            TaskCompletedEventHandler<TransactionCompletedArgs<FrameBase>, FrameBase> callback = null;
            callback = args =>
            {
                // Any failed transaction stops the chain, and the HCA configuration is then never
                // sent.
                if (!args.CompletedSuccesful)
                {
                    return;
                }

                // Each success takes three off the count, and the next request carries the tail of
                // the list. With 7 endpoints, the first request sends 7, then the last 4, then the
                // last 1. The count then reaches -2, and the HCA configuration follows.
                remainingEndPoints -= 3;
                if (remainingEndPoints > 0)
                {
                    RunRequest(CreateFrame(new SendConfigurations(endPointsList.Skip(endPointsList.Count - remainingEndPoints).ToList())), callback);
                    return;
                }


                // When sleepTillEndOfDay is false the top bit of sleep is cleared, otherwise sleep
                // is sent unchanged. For example, 0x85 becomes 0x05 or stays 0x85.
                RunRequest(CreateFrame(new HcaConfiguration(configuration, (byte)(sleep & (sleepTillEndOfDay ? 0xff : 0x7f)), 0)));
            };

            RunRequest(CreateFrame(new SendConfigurations(endPointsList)), callback);
        }


        /// <summary>
        /// Sends the endpoints to read in batches of nine in SN order, then starts the read
        /// together with time synchronisation.
        /// </summary>
        public void ReadFrames(IEnumerable<Protocols.CerisDongle.Data.EndPointToRead> endPoints, Protocols.CerisDongle.Data.FramesToRead framesToRead, byte sleep, bool sleepTillEndOfDay, DateTime? dateTime)
        {
            if (endPoints == null)
            {
                throw new ArgumentNullException(nameof(endPoints));
            }

            var endPointsList = endPoints.OrderBy(endPoint => endPoint.Sn).ToList();

            TaskCompletedEventHandler<TransactionCompletedArgs<FrameBase>, FrameBase> callback = null;
            callback = args =>
            {
                if (!args.CompletedSuccesful)
                {
                    return;
                }
                // The next batch is the list from the request that just completed minus its first
                // nine entries. With 20 endpoints the requests carry 20, then 11, then 2, and then
                // the final request is sent.
                var sendEndPointsToRead = args.Request.CommandData as SendEndPointsToRead;
                if (sendEndPointsToRead != null && sendEndPointsToRead.SnList.Count > 9)
                {
                    RunRequest(CreateFrame(new SendEndPointsToRead(sendEndPointsToRead.SnList.Skip(9).ToList())), callback);
                    return;
                }
                // The sleep value keeps its low seven bits and takes the top bit from
                // sleepTillEndOfDay. For example, sleep 5 with the flag set gives 0x85.
                RunRequest(CreateFrame(new RdoAndTimeSynchronization((byte)((sleep & 0x7f) | (sleepTillEndOfDay ? 0x80 : 0)), 0, 0, dateTime, framesToRead, false)));
            };

            RunRequest(CreateFrame(new SendEndPointsToRead(endPointsList)), callback);
        }

        public void ReadDongleConfiguration()
        {
            RunRequest(CreateFrame(new ReadDongleConfiguration()));
        }

        public void WriteDongleConfiguration(Protocols.CerisDongle.Data.Configuration configuration)
        {
            RunRequest(CreateFrame(new WriteDongleConfiguration(configuration)));
        }

        /// <summary>
        /// Any mode other than Wmbus or WalkBy is ignored. For the two supported modes the
        /// configuration is read first, and the callback decides whether a write is needed.
        /// </summary>
        public void SwitchDeviceMode(DeviceMode mode)
        {
            switch (mode)
            {
                case DeviceMode.Wmbus:
                case DeviceMode.WalkBy:
                    RunRequest(CreateFrame(new ReadDongleConfiguration()), transaction => ReadDongleConfigurationCallback(mode, transaction));
                    break;
            }
        }

        public void ClearList()
        {
            if (_isCerisDongle)
            {
                // For the dongle variant the transaction is run directly instead of being queued
                // through RunRequest.
                new Transaction(CreateFrame(new ClearList()), Timeout, DataSource).Run();
            }
            else
            {
                RunRequest(CreateFrame(new ClearList()));
            }
        }

        /// <summary>
        /// Stamps the frame header with this device's Hw, Sw, "APT" manufacturer and AField, then
        /// re-encodes the header before sending. Application data is decoded first if the frame has
        /// none.
        /// </summary>
        public void SendWmbusFrame(Protocols.Wmbus.Frame frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException(nameof(frame));
            }

            if (frame.ApplicationData == null)
            {
                frame.DecodeApplicationData();
            }

            if (frame.Header != null)
            {
                frame.Header.Hw = Hw;
                frame.Header.Sw = Sw;
                frame.Header.MField = "APT";
                if (frame.Header.AField != null)
                {
                    // Copies the four address bytes into the header's existing AField array, which
                    // is only done when that array is present.
                    Array.Copy(AField, frame.Header.AField, 4);
                }
                frame.Header.Encode();
            }
            // A CRC is added only for the non-dongle variant.
            frame.HasCrc = !_isCerisDongle;
            RunRequest(frame);
        }

        #region Privates

        private readonly bool _isCerisDongle;

        private byte[] _aField;

        /// <summary>
        /// Changes the RF encoding only when the Wmbus flag does not already match the requested
        /// mode, so a mode that is already set causes no write. It returns quietly when the
        /// response is missing or carries no configuration.
        /// </summary>
        private void ReadDongleConfigurationCallback(DeviceMode mode, TransactionCompletedArgs<FrameBase> transaction)
        {
            if (transaction.Response == null)
            {
                return;
            }

            var readDonglelConfiguration = transaction.Response.CommandData as Protocols.CerisDongle.Commands.Responses.ReadDongleConfiguration;
            if (readDonglelConfiguration == null || readDonglelConfiguration.Configuration == null)
            {
                return;
            }

            switch (mode)
            {
                case DeviceMode.Wmbus:
                    if (!readDonglelConfiguration.Configuration.RfDataEncoding.HasFlag(Protocols.CerisDongle.Data.RfDataEncoding.Wmbus))
                    {
                        readDonglelConfiguration.Configuration.RfDataEncoding |= Protocols.CerisDongle.Data.RfDataEncoding.Wmbus;
                        RunRequest(CreateFrame(new WriteDongleConfiguration(readDonglelConfiguration.Configuration)));
                    }
                    break;
                case DeviceMode.WalkBy:
                    if (readDonglelConfiguration.Configuration.RfDataEncoding.HasFlag(Protocols.CerisDongle.Data.RfDataEncoding.Wmbus))
                    {
                        readDonglelConfiguration.Configuration.RfDataEncoding &= ~(Protocols.CerisDongle.Data.RfDataEncoding.Wmbus);
                        RunRequest(CreateFrame(new WriteDongleConfiguration(readDonglelConfiguration.Configuration)));
                    }
                    break;
            }
        }

        /// <summary>
        /// Raw receive chunks waiting for Net0 frame extraction. _frames holds the extracted
        /// frames, and _remainder keeps partial data between calls.
        /// </summary>
        private List<byte[]> _dataSegments = new List<byte[]>();

        private List<byte[]> _frames = new List<byte[]>();

        private Protocols.Net0.Frame.Reminder _remainder = new Protocols.Net0.Frame.Reminder();
        private Crc16 _crc = new Crc16();

        #region Privates


        /// <summary>
        /// Both overloads build a CerisBtUsb frame for the non-dongle variant. That frame is used
        /// through the CerisDongle.Frame type.
        /// </summary>
        private Protocols.CerisDongle.Frame CreateFrame(byte[] receivedData)
        {
            return _isCerisDongle ? new Protocols.CerisDongle.Frame(receivedData) : new Protocols.CerisBtUsb.Frame(receivedData) as Protocols.CerisDongle.Frame;
        }

        private Protocols.CerisDongle.Frame CreateFrame(Protocols.CerisDongle.Commands.ICommand command)
        {
            return _isCerisDongle ? new Protocols.CerisDongle.Frame(command) : new Protocols.CerisBtUsb.Frame(command) as Protocols.CerisDongle.Frame;
        }

        /// <summary>
        /// Always true, so a new request never waits for the active transactions to finish.
        /// </summary>
        protected override bool CanRunNextRequest(FrameBase requestToRun, List<TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>> currentlyActiveTransactions)
        {
            return true;
        }

        protected override TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>> GetTransaction(FrameBase request, TimeSpan timeout)
        {
            return _isCerisDongle ? new Transaction(request, timeout, DataSource) : new Net0Transaction(request, timeout, DataSource) as TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>;
        }

        private void Initialize(Prototypes.IDataSource dataSource, TimeSpan timeout)
        {
            base.Initialize(dataSource, timeout);
            DataSource.OnDataReceived += DataSource_OnDataReceived;
        }

        /// <summary>
        /// For the dongle variant each received chunk is scanned on its own task. For the other
        /// variant, chunks first go through Net0 reassembly.
        /// </summary>
        private void DataSource_OnDataReceived(Prototypes.IDataSource source, byte[] dataReceived)
        {
            if (_isCerisDongle)
            {
                Task.Factory.StartNew(ProcessDataReceived, dataReceived);
            }
            else
            {
                Net0FrameReceived(dataReceived);
            }
        }

        /// <summary>
        /// Scans a buffer from left to right. A response frame or a wM-Bus frame is taken whole.
        /// Unknown bytes are skipped one at a time to resync, and the scan stops at a truncated
        /// frame or a failed CRC.
        /// </summary>
        private void ProcessDataReceived(object state)
        {
            var dataReceived = (byte[])state;

            var readStart = 0;

            while (readStart < dataReceived.Length)
            {
                // A response needs at least five bytes: the three-byte response marker plus the
                // two bytes that GetBytesToSkip inspects.
                if (dataReceived.Length >= readStart + 5 && dataReceived[readStart] == 0x41 && dataReceived[readStart + 1] == 0x54 && dataReceived[readStart + 2] == 0x5e)  //Response
                {
                    var bytesToSkip = GetBytesToSkip(dataReceived, readStart);

                    if (!_isCerisDongle)
                    {
                        // Adds the two CRC bytes that follow the frame in the non-dongle variant.
                        // For example, an RD response becomes 53 + 2 = 55 bytes.
                        bytesToSkip += 2;
                    }

                    if (readStart + bytesToSkip > dataReceived.Length || (!_isCerisDongle && !_crc.CheckCrc(dataReceived, readStart, bytesToSkip)))
                    {
                        break;
                    }

                    var receivedFrame = CreateFrame(dataReceived.GetSubArray(readStart, bytesToSkip));
                    readStart += bytesToSkip;
                    lock (TransactionSync)
                    {
                        // Any stops at the first transaction that accepts the frame, so a frame
                        // completes at most one transaction.
                        Transactions.Any(transaction => ((Transaction)transaction).ReceiveResponse(receivedFrame));
                    }
                }
                else
                {
                    var isNet0 = !_isCerisDongle;
                    var wmbusFrameData = WmbusFrameHelper.TryGetWmbusFrameData(dataReceived, readStart, isNet0);

                    if (wmbusFrameData != null)
                    {
                        if (!_isCerisDongle && ((readStart + wmbusFrameData.Length + 3 < dataReceived.Length) || !_crc.CheckCrc(dataReceived, readStart, wmbusFrameData.Length + 3)))
                        {
                            break;
                        }

                        var receivedFrame = new Protocols.Wmbus.Frame(wmbusFrameData, isNet0);
                        readStart += wmbusFrameData.Length;
                        // Moves past the frame data and its end byte, and past two CRC bytes for
                        // Net0 data.
                        readStart++; //Skip end byte;

                        if (!_isCerisDongle)
                        {
                            readStart += 2;
                        }

                        lock (TransactionSync)
                        {
                            Transactions.Any(transaction => ((Transaction)transaction).ReceiveResponse(receivedFrame));
                        }
                        // wM-Bus frames are offered to the transactions and are also raised to
                        // ReadReceived listeners, whether or not a transaction accepted them.
                        OnReadReceived(receivedFrame);
                    }
                    else
                    {
                        readStart++;
                    }
                }
            }
        }

        /// <summary>
        /// The lock keeps the shared segment, frame and remainder state consistent when data
        /// arrives concurrently. Each complete frame is scanned on its own task.
        /// </summary>
        private void Net0FrameReceived(byte[] dataReceived)
        {
            lock (_frames)
            {
                _dataSegments.Add(dataReceived);
                Protocols.Net0.Frame.FindRawFrames(ref _dataSegments, ref _frames, ref _remainder);
                foreach (var frameData in _frames)
                {
                    Task.Factory.StartNew(ProcessDataReceived, frameData);
                }

                // Cleared so that the frames just dispatched are not dispatched again on the next
                // call.
                _frames.Clear();
            }
        }

        private void OnReadReceived(Protocols.Wmbus.Frame frame)
        {
            ReadReceived?.Invoke(this, frame);
        }

        /// <summary>
        /// An RD response has a fixed length of 41 bytes for the dongle and 53 otherwise. Every
        /// other response is taken as 7 bytes.
        /// </summary>
        private int GetBytesToSkip(byte[] receivedBytes, int offset)
        {
            if (!(receivedBytes[offset + 3] == 0x52 && receivedBytes[offset + 4] == 0x44))    // 52 44 'RD'
            {
                return 7;
            }
            return _isCerisDongle ? 41 : 53;
        }

        /// <summary>
        /// Drops the event subscribers and unsubscribes from the data source before the base
        /// disposes, so no more data reaches this device.
        /// </summary>
        protected override void OnDisposing()
        {
            ReadReceived = null;
            DataSource.OnDataReceived -= DataSource_OnDataReceived;
            base.OnDisposing();
        }
       
        #endregion

        #endregion
    }

    #region Transaction

    /// <summary>
    /// Does not parse any data itself, because IsBufferingData is false and OnDataRecived is empty.
    /// The device pushes parsed frames in through ReceiveResponse instead.
    /// </summary>
    internal class Transaction : TransactionBase<FrameBase, TransactionCompletedArgs<FrameBase>>
    {
        public Transaction(FrameBase request, TimeSpan timeout, Prototypes.IDataSource dataSource) : base(request, timeout, dataSource)
        { }

        protected override void OnDataRecived(byte[] dataReceived)
        { }

        protected override bool IsBufferingData
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true only when this transaction still has a request and the frame matches it,
        /// and it then completes with that frame.
        /// </summary>
        internal bool ReceiveResponse(FrameBase response)
        {
            var request = Request;
            if (request == null)
            {
                return false;
            }

            response = CheckResponse(response, request);
            if (response == null)
            {
                return false;
            }

            OnFrameReceived(response);
            return true;
        }

        private FrameBase CheckResponse(FrameBase response, FrameBase request)
        {
            var requestAsCerisFrame = request as Protocols.CerisDongle.Frame;
            if (requestAsCerisFrame != null)
            {
                var responseAsCerisFrame = response as Protocols.CerisDongle.Frame;
                var requestCommand = ((requestAsCerisFrame.CommandData as Protocols.CerisDongle.Commands.ICommand))?.Command;
                var responseCommand = (responseAsCerisFrame?.CommandData as Protocols.CerisDongle.Commands.ICommand)?.Command;
                // A command response matches when it has the same command name or the
                // acknowledgement listed for the request. For example, an SK request accepts
                // either SK or SNOK.
                if (!string.Equals(requestCommand, responseCommand, StringComparison.Ordinal) &&
                   !string.Equals(GetExpectedResponse(requestCommand), responseCommand, StringComparison.Ordinal))
                {
                    return null;
                }

                return responseAsCerisFrame;
            }

            var requestAsWmbusFrame = request as Protocols.Wmbus.Frame;
            if (requestAsWmbusFrame != null)
            {
                var responseAsWmbusFrame = response as Protocols.Wmbus.Frame;
                // A wM-Bus request can only be matched when its application data has a long
                // header, whose address is compared with the reply's data-link header.
                var requestAppHeader = requestAsWmbusFrame.ApplicationData.Header as LongHeader;
                

                if (requestAppHeader == null || responseAsWmbusFrame == null)
                {
                    return null;
                }
                var addressesAreEqual = AddressesAreEqual(requestAppHeader, responseAsWmbusFrame.Header);
                if (addressesAreEqual && responseAsWmbusFrame.Header.CField != 0x44)
                {
                    return responseAsWmbusFrame;
                }
            }
            return null;
        }

        /// <summary>
        /// Manufacturer, meter type and identification number from the long header must match the
        /// MField, Hw and AField of the response header.
        /// </summary>
        private static bool AddressesAreEqual(LongHeader longHeader, Protocols.Wmbus.DataLinkLayer.Header header)
        {
            return 
                string.Equals(longHeader.Manufacturer, header.MField) &&
                (byte)longHeader.MeterType == header.Hw &&
                longHeader.IdentyficationNumber.AreEqual(header.AField);
        }

        /// <summary>
        /// Null for any other command, so those commands match only a response with the same name.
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

                default:
                    return null;
            }
        }
    }

    #endregion
}
