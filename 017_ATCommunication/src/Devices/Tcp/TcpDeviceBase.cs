/*
 * Connects a byte data source to two frame protocols. Incoming chunks go through DataReceive. A
 * chunk that starts with 0xFF 0xFF is parsed as ST1, and W-frame, diagnostic and ping commands are
 * answered here. Otherwise bytes are buffered from a 0x02 chunk until one ends in 0x03, then split
 * into NET0 frames. Other ST1 commands and each NET0 frame found go to abstract hooks, so
 * subclasses supply device handling. Outgoing traffic uses the send methods or RunRequest, whose
 * transactions the base class runs one at a time.
 */
using AT.Communication.Protocols.Frames;
using AT.Communication.Protocols.St1;
using AT.Communication.Protocols.St1.Commands.Requests;
using AT.Communication.Protocols.St1.Commands.Responses;

namespace AT.Communication.Devices.Tcp
{
    using System;
    using System.Collections.Generic;
    using Communication.Protocols.CommandsData;
    using Prototypes;
    using Protocols.St1.Commands;

    /// <summary>
    /// Provides basic operations with TCP devices
    /// </summary>
    public abstract class TcpDeviceBase : CommunicationDeviceBase<FrameBase, FrameBase, TransactionNet0St1, TransactionCompletedArgsNet0St1>
    {
        #region Constructors and Destructors
        public string Name { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="TcpDeviceBase"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="transactionTimeout">
        /// The transaction timeout.
        /// </param>
        protected TcpDeviceBase(IDataSource dataSource, TimeSpan transactionTimeout,string name)
        {
            // The null check runs before Initialize, so a missing source fails with
            // ArgumentNullException rather than later at the event subscriptions.
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }
            this.Name = name;

            // The three subscriptions read this.DataSource, so they must come after Initialize;
            // OnDisposing removes exactly these three handlers.
            Initialize(dataSource, transactionTimeout);
            this.DataSource.OnDataReceived += this.DataSource_OnDataReceived;
            this.DataSource.OnDataSent += this.DataSource_OnDataSent;
            this.DataSource.OnException += this.Device_OnException;
        }
        #endregion

        #region Public Events


        /// <summary>
        /// Occurs when data received by DataSource. After this event - "OnSt1FrameReceived" and "OnNet0FrameReceived" events are raised
        /// </summary>
        public event DataReceivedEventHandler OnDataReceived;

        /// <summary>
        /// Occurs when data sent with DataSourse. After this event - "OnSt1FrameSent" and "OnNet0FrameSent" events are raised.
        /// </summary>
        public event DataSentEventHandler OnDataSent;

        /// <summary>
        /// Occurs when inquire request servered
        /// </summary>
        public event EventHandler OnDiagnosticServed;

        public event EventHandler OnDisposed;

        /// <summary>
        /// Occurs when exeption occurs with DataSource
        /// </summary>
        public event DataSourceExceptionEventHandler OnExeption;

        /// <summary>
        /// Occurs when received ending frame.
        /// </summary>
        public event Net0FrameReceivedEventHandler OnNet0FrameReceived;

        /// <summary>
        /// Occurs when sent ending frame.
        /// </summary>
        public event Net0FrameSentEventHandler OnNet0FrameSent;

        /// <summary>
        /// Occurs when ping request servered
        /// </summary>
        public event EventHandler OnPingServed;

        /// <summary>
        /// Occurs when received service frame.
        /// </summary>
        public event St1FrameReceivedEventHandler OnSt1FrameReceived;

        /// <summary>
        /// Occurs when send service frame.
        /// </summary>
        public event St1FrameSentEventHandler OnSt1FrameSent;

        /// <summary>
        /// Occurs when W-frame served
        /// </summary>
        public event EventHandler OnWFrameServed;

        #endregion

        public string SimCardNumber { get; set; }

        public string DeviceNumber { get; set; }

        public string MacAddress { get; set; }

        #region Other Non-Public Methods

        /// <summary>
        /// Called from DataReceive only for a W-frame whose CommandData is the request type, and
        /// before the W response is sent.
        /// </summary>
        protected abstract void DecodeWFrame(Frame frameSt1);

        /// <summary>
        /// Runs under lock(this), so chunks arriving on different threads are handled one at a time
        /// and _partial is never updated concurrently. OnDataReceived gets the raw chunk before any
        /// parsing, for both protocols.
        /// </summary>
        public void DataReceive(byte[] dataReceived)
        {
            lock (this)
            {
                if (this.OnDataReceived != null)
                {
                    this.OnDataReceived(this.DataSource, dataReceived);
                }

                // A chunk is treated as ST1 only when no NET0 data is pending and it starts with
                // 0xFF 0xFF; any other chunk, including one shorter than two bytes, goes to the
                // NET0 branch. When FindFrame returns null the chunk is dropped with no reply.
                if (_partial == null && dataReceived.Length >= 2 && dataReceived[0] == 0xFF && dataReceived[1] == 0xFF)
                {
                    // find ST1 frames
                    var frameSt1 = Frame.FindFrame(dataReceived);

                    // if not found - exit
                    if (frameSt1 != null)
                    {
                        if (this.OnSt1FrameReceived != null)
                        {
                            this.OnSt1FrameReceived(frameSt1);
                        }

                        // W-request processing
                        if (frameSt1.Command == CommandCode.ProtCmdWframe)
                        {
                            // The reply below is sent even when CommandData is not the request
                            // type; only the decoding is skipped.
                            if (frameSt1.CommandData is Protocols.St1.Commands.Requests.ProtCmdWframe)
                            {
                                this.DecodeWFrame(frameSt1);
                            }

                            // send response
                            var response = new Frame(new Protocols.St1.Commands.Responses.ProtCmdWframe(), true, frameSt1.ProtocolType);
                            this.SendSt1Frame(response);
                            if (this.OnWFrameServed != null)
                            {
                                this.OnWFrameServed(this, EventArgs.Empty);
                            }


                        }
                        else if (frameSt1.Command == CommandCode.ProtCmdDiagnostic)
                        {
                            // Diagnostic and ping get an empty response of the incoming protocol
                            // type and never reach ServeData.
                            var response = new Frame(new Protocols.St1.Commands.Responses.ProtCmdDiagnostic(), true, frameSt1.ProtocolType);
                            this.SendSt1Frame(response);
                            if (this.OnDiagnosticServed != null)
                            {
                                this.OnDiagnosticServed(this, EventArgs.Empty);
                            }

                        }

                        else if (frameSt1.Command == CommandCode.ProtCmdPing)
                        {
                            var response = new Frame(new Protocols.St1.Commands.Responses.ProtCmdPing(), true, frameSt1.ProtocolType);
                            this.SendSt1Frame(response);
                            if (this.OnPingServed != null)
                            {
                                this.OnPingServed(this, EventArgs.Empty);
                            }
                        }
                        else
                        {
                            // ServeData receives the whole raw chunk, not the parsed frame.
                            this.ServeData(dataReceived);
                        }
                    }
                }
                else
                {
                    // A chunk starting with 0x02 always starts a new buffer and discards any
                    // incomplete one; a chunk starting otherwise is appended only when a buffer
                    // exists, and is dropped if none does.
                    if (dataReceived.Length > 0 && dataReceived[0] == 0x02) // beginning
                    {
                        _partial = new byte[dataReceived.Length];
                        Array.Copy(dataReceived, _partial, dataReceived.Length);
                        
                    } else if (_partial != null) // middle
                    {
                        // Example: a pending 5-byte buffer plus a 3-byte chunk gives an 8-byte
                        // compound, which then replaces _partial.
                        var compound = new byte[_partial.Length + dataReceived.Length];
                        Array.Copy(_partial, 0, compound, 0, _partial.Length);
                        Array.Copy(dataReceived, 0, compound, _partial.Length, dataReceived.Length);
                        _partial = new byte[compound.Length];
                        Array.Copy(compound, 0, _partial, 0, compound.Length);
                    }

                    // The buffer counts as complete once its last byte is 0x03, so a message split
                    // as [02 ..] then [.. 03] is parsed only after the second chunk arrives.
                    if (_partial!=null && _partial.Length>0 && _partial[0]==0x02 && _partial[_partial.Length-1]==0x03) //complete
                    {
                        var net0Frames = Protocols.Net0.Frame.FindFrames(_partial);
                        
                        foreach (var frame in net0Frames)
                        {
                            // Each frame reaches the subclass hook before subscribers of
                            // OnNet0FrameReceived see it.
                            this.OnNet0FrameReceived2(frame);

                            if (this.OnNet0FrameReceived != null)
                            {
                                this.OnNet0FrameReceived(frame);
                            }    
                        }
                        // Cleared after parsing, so the next chunk is tested again for an ST1 or
                        // 0x02 start.
                        _partial = null;

                        
                    }

                }
            }
        }

        /// <summary>
        /// Raises the net0 frame received2.
        /// </summary>
        /// <param name="frame">The net0 frame received.</param>
        protected abstract void OnNet0FrameReceived2(Protocols.Net0.Frame frame);

        /// <summary>
        /// The false flag marks the frame as a request; the responses built in DataReceive pass
        /// true.
        /// </summary>
        public void RunRequest(CommandDataRequest<CommandCode> request, TimeSpan timeout, ProtocolTypes protocolType)
        {
            this.RunRequest(new Frame(request, false, protocolType), timeout);
        }

        /// <summary>
        /// Uses the device's default Timeout.
        /// </summary>
        public void RunRequest(CommandDataRequest<CommandCode> request, ProtocolTypes protocolType)
        {
            this.RunRequest(request, this.Timeout, protocolType);
        }

        public void RunRequest(Protocols.Net0.Frame request, TimeSpan transactionTimeout)
        {
            base.RunRequest(request, transactionTimeout);
        }

        public void RunRequest(Protocols.Net0.Frame request)
        {
            this.RunRequest(request, this.Timeout);
        }

        /// <summary>
        /// Raises OnDataSent itself after SendData returns; SendNet0Frame and SendSt1Frame raise
        /// only their frame-specific events.
        /// </summary>
        public void SendBytes(byte[] dataBytes)
        {
            this.DataSource.SendData(dataBytes);
            if (this.OnDataSent != null)
            {
                this.OnDataSent(this.DataSource, dataBytes);
            }
        }

        public void SendNet0Frame(Protocols.Net0.Frame net0FrameToSend)
        {
            this.DataSource.SendData(net0FrameToSend.EncodedData);

            if (this.OnNet0FrameSent != null)
            {
                this.OnNet0FrameSent(net0FrameToSend);
            }
        }

        public void SendSt1Frame(Frame st1FrameToSend)
        {
            this.DataSource.SendData(st1FrameToSend.EncodedData);

            if (this.OnSt1FrameSent != null)
            {
                this.OnSt1FrameSent(st1FrameToSend);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Allows a new request only when the transaction list is empty, so requests run strictly
        /// one at a time.
        /// </summary>
        protected override bool CanRunNextRequest(FrameBase request, List<TransactionNet0St1> transactions)
        {
            return transactions.Count == 0;
        }

        /// <summary>
        /// Chooses the transaction constructor by the request's runtime type; any other FrameBase
        /// subclass throws.
        /// </summary>
        protected override TransactionNet0St1 GetTransaction(FrameBase request, TimeSpan transactionTimeout)
        {
            if (request is Frame)
            {
                return new TransactionNet0St1((Frame)request, transactionTimeout, this.DataSource);
            }
            else if (request is Protocols.Net0.Frame)
            {
                return new TransactionNet0St1((Protocols.Net0.Frame)request, transactionTimeout, this.DataSource);
            }
            else
            {
                throw new Exception("Frame is neither NET0 nor ST1 protocol");
            }
        }

        /// <summary>
        /// Detaching the source handlers first stops the data source from calling into this device.
        /// OnDisposed is raised last and is not among the cleared events, so its subscribers still
        /// receive it.
        /// </summary>
        protected override void OnDisposing()
        {
            this.DataSource.OnDataReceived -= this.DataSource_OnDataReceived;
            this.DataSource.OnDataSent -= this.DataSource_OnDataSent;
            this.DataSource.OnException -= this.Device_OnException;
            this._partial = null;

            this.OnDataReceived = null;
            this.OnSt1FrameSent = null;
            this.OnSt1FrameReceived = null;
            this.OnNet0FrameSent = null;
            this.OnNet0FrameReceived = null;
            this.OnExeption = null;
            this.OnDataSent = null;
            this.OnWFrameServed = null;
            this.OnPingServed = null;

            base.OnDisposing();

            if (this.OnDisposed != null)
            {
                this.OnDisposed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Receives the raw chunk of any ST1 frame whose command is not W-frame, diagnostic or
        /// ping.
        /// </summary>
        protected abstract void ServeData(byte[] dataReceived);

        #endregion

        #region Methods

        private void DataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            // Source chunks take the same path as direct calls to DataReceive.
            this.DataReceive(dataReceived);
        }

        private void DataSource_OnDataSent(IDataSource source, byte[] dataSent)
        {
            if (this.OnDataSent != null)
            {
                this.OnDataSent(source, dataSent);
            }
        }

        private void Device_OnException(Exception e)
        {
            if (this.OnExeption != null)
            {
                this.OnExeption(e);
            }
        }

        #endregion

        /// <summary>
        /// Holds NET0 bytes from a chunk starting with 0x02 until a chunk ending in 0x03 completes
        /// them; it is null when nothing is pending.
        /// </summary>
        private byte[] _partial;
    }
}
