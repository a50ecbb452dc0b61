namespace AT.Communication.Devices.Tcp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AT.Communication.Protocols.CommandsData;
    using AT.Communication.Protocols.Frames;
    using AT.Communication.Protocols.Net0;
    using AT.Communication.Protocols.St1;
    using AT.Communication.Protocols.St1.Commands.Requests;
    using AT.Communication.Protocols.St1.Commands.Responses;
    using AT.Prototypes;
    using Apt.Utils.Conversion;

    /// <summary>
    /// Defines device using TCP to communication.
    /// </summary>
    public abstract class TcpDeviceBase : CommunicationDeviceBase<FrameBase, FrameBase, TransactionNet0St1, TransactionCompletedArgsNet0St1>
    {
        /// <summary>
        /// Buffer for partially received NET0 data.
        /// </summary>
        private byte[] _partial;

        /// <summary>
        /// Gets device number (serial/phone number).
        /// </summary>
        public string DeviceNumber { get; set; }

        /// <summary>
        /// Gets device's MAC Address.
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        /// Gets device's SIM card number.
        /// </summary>
        public string SimCardNumber { get; set; }

        /// <summary>
        /// Gets device's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Occurs when new data arrived to DataSource.
        /// </summary>
        public event DataReceivedEventHandler OnDataReceived;

        /// <summary>
        /// Occurs when it succeeds to send data from device.
        /// </summary>
        public event DataSentEventHandler OnDataSent;

        /// <summary>
        /// Occurs when new St1 frame has arrived and processed correctly.
        /// </summary>
        public event St1FrameReceivedEventHandler OnSt1FrameReceived;

        /// <summary>
        /// Occurs when new St1 frame has been sent successfully from device.
        /// </summary>
        public event St1FrameSentEventHandler OnSt1FrameSent;

        /// <summary>
        /// Occurs when new Net0 frame has arrived and processed correctly.
        /// </summary>
        public event Net0FrameReceivedEventHandler OnNet0FrameReceived;

        /// <summary>
        /// Occurs when new Net0 frame has been sent successfully from device.
        /// </summary>
        public event Net0FrameSentEventHandler OnNet0FrameSent;

        /// <summary>
        /// Occurs when exception has arrived from data source.
        /// </summary>
        public event DataSourceExceptionEventHandler OnExeption;

        /// <summary>
        /// Occurs when device is going to get disposed.
        /// </summary>
        public event EventHandler OnDisposed;

        /// <summary>
        /// Occurs when W frame has been served.
        /// Called when B has been sent to device.
        /// </summary>
        public event EventHandler OnWFrameServed;

        /// <summary>
        /// Occurs when PING has been served.
        /// Called when PING has been received from device.
        /// </summary>
        public event EventHandler OnPingServed;

        /// <summary>
        /// Occurs when Diagnostic has been served.
        /// Called when diagnostic has been received from device.
        /// </summary>
        public event EventHandler OnDiagnosticServed;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpDeviceBase"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="transactionTimeout">The transaction timeout.</param>
        /// <param name="name">The device name.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when dataSource is null.</exception>
        protected TcpDeviceBase(IDataSource dataSource, TimeSpan transactionTimeout, string name)
        {
            // Checked before Initialize so that the subscriptions below never run against a
            // missing source.
            if (dataSource == null)
            {
                throw new ArgumentNullException("dataSource");
            }

            this.Name = name;
            // Must run before the subscriptions below, because they go through this.DataSource
            // rather than the parameter.
            this.Initialize(dataSource, transactionTimeout);

            // OnDisposing detaches exactly these three handlers. Keep both lists in step, or the
            // source keeps this device alive and calling in.
            this.DataSource.OnDataReceived += this.DataSource_OnDataReceived;
            this.DataSource.OnDataSent += this.DataSource_OnDataSent;
            this.DataSource.OnException += this.Device_OnException;
        }

        /// <summary>
        /// Decodes the WFrame.
        /// </summary>
        /// <param name="frameSt1">The St1 frame.</param>
        protected abstract void DecodeWFrame(Protocols.St1.Frame frameSt1);

        /// <summary>
        /// Called when net0 frame has been received.
        /// </summary>
        /// <param name="frame">The frame.</param>
        protected abstract void OnNet0FrameReceived2(Protocols.Net0.Frame frame);

        /// <summary>
        /// Serves the data.
        /// </summary>
        /// <param name="dataReceived">The data received.</param>
        protected abstract void ServeData(byte[] dataReceived);

        /// <summary>
        /// Handles the new data from TCP data source.
        /// </summary>
        /// <param name="dataReceived">The data received.</param>
        public void DataReceive(byte[] dataReceived)
        {
            // Raw bytes are reported before any parsing, including chunks that are only part of a
            // NET0 frame.
            if (this.OnDataReceived != null)
            {
                this.OnDataReceived(this.DataSource, dataReceived);
            }

            // The St1 path is taken only when no NET0 bytes are pending and the chunk starts FF
            // FF. A chunk starting FF FF while NET0 bytes are buffered is appended to that buffer
            // instead.
            if (this._partial == null && dataReceived.Length >= 2 && dataReceived[0] == 0xFF && dataReceived[1] == 0xFF)
            {
                var frameSt1 = Protocols.St1.Frame.FindFrame(dataReceived);
                // If no St1 frame is found, no event is raised and the chunk is dropped by the
                // return below.
                if (frameSt1 != null)
                {
                    if (this.OnSt1FrameReceived != null)
                    {
                        this.OnSt1FrameReceived(frameSt1);
                    }

                    if (frameSt1.Command == CommandCode.ProtCmdWframe)
                    {
                        // DecodeWFrame runs only for request payloads. The W response below is
                        // sent either way.
                        if (frameSt1.CommandData is Protocols.St1.Commands.Requests.ProtCmdWframe)
                        {
                            // An exception from DecodeWFrame leaves DataReceive here, so no W
                            // response is sent and OnWFrameServed is not raised.
                            this.DecodeWFrame(frameSt1);
                        }

                        // Every response reuses the request's ProtocolType. The second argument is
                        // true here, while RunRequest passes false for requests.
                        var frModIp = new Protocols.St1.Frame(new Protocols.St1.Commands.Responses.ProtCmdWframe(), true, frameSt1.ProtocolType);
                        this.SendSt1Frame(frModIp);

                        if (this.OnWFrameServed != null)
                        {
                            this.OnWFrameServed(this, EventArgs.Empty);
                        }
                    }
                    else if (frameSt1.Command == CommandCode.ProtCmdDiagnostic)
                    {
                        var diagnostic = new Protocols.St1.Frame(new Protocols.St1.Commands.Responses.ProtCmdDiagnostic(), true, frameSt1.ProtocolType);
                        this.SendSt1Frame(diagnostic);

                        if (this.OnDiagnosticServed != null)
                        {
                            this.OnDiagnosticServed(this, EventArgs.Empty);
                        }
                    }
                    else if (frameSt1.Command == CommandCode.ProtCmdPing)
                    {
                        var ping = new Protocols.St1.Frame(new Protocols.St1.Commands.Responses.ProtCmdPing(), true, frameSt1.ProtocolType);
                        this.SendSt1Frame(ping);

                        if (this.OnPingServed != null)
                        {
                            this.OnPingServed(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // Any other command gets the whole raw chunk, not just the frame found in
                        // it.
                        this.ServeData(dataReceived);
                    }
                }

                // St1 chunks never reach the NET0 buffer, even when FindFrame returned null.
                return;
            }

            // A 0x02 start byte always begins a new buffer, discarding any bytes still pending.
            if (dataReceived.Length > 0 && dataReceived[0] == 0x02)
            {
                this._partial = new byte[dataReceived.Length];
                Array.Copy(dataReceived, this._partial, dataReceived.Length);
            }
            else if (this._partial != null)
            {
                // Example: 5 pending bytes plus a 3-byte chunk give an 8-byte buffer.
                var totalLength = this._partial.Length + dataReceived.Length;
                var total = new byte[totalLength];
                Array.Copy(this._partial, 0, total, 0, this._partial.Length);
                Array.Copy(dataReceived, 0, total, this._partial.Length, dataReceived.Length);

                this._partial = new byte[total.Length];
                Array.Copy(total, 0, this._partial, 0, total.Length);
            }

            // Frames are parsed only once the buffer ends with 0x03. Until then every chunk keeps
            // being appended.
            if (this._partial != null && this._partial.Length > 0 && this._partial[0] == 0x02 && this._partial[this._partial.Length - 1] == 0x03)
            {
                var frames = Protocols.Net0.Frame.FindFrames(this._partial);
                foreach (var frame in frames)
                {
                    // The subclass hook runs before public subscribers, for each frame in buffer
                    // order.
                    this.OnNet0FrameReceived2(frame);
                    if (this.OnNet0FrameReceived != null)
                    {
                        this.OnNet0FrameReceived(frame);
                    }
                }

                // The buffer is cleared even when FindFrames returned no frames, so those bytes
                // are not retried.
                this._partial = null;
            }
        }

        /// <summary>
        /// Starts transaction for device from passed ST1 request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="protocolType">Type of the protocol.</param>
        public void RunRequest(CommandDataRequest<CommandCode> request, TimeSpan timeout, Protocols.St1.ProtocolTypes protocolType)
        {
            this.RunRequest(new Protocols.St1.Frame(request, false, protocolType), timeout);
        }

        /// <summary>
        /// Starts transaction for device from passed ST1 request.
        /// Uses default timeout value.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="protocolType">Type of the protocol.</param>
        public void RunRequest(CommandDataRequest<CommandCode> request, Protocols.St1.ProtocolTypes protocolType)
        {
            this.RunRequest(request, this.Timeout, protocolType);
        }

        /// <summary>
        /// Starts transaction for device from passed NET0 request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transactionTimeout">The transaction timeout.</param>
        public void RunRequest(Protocols.Net0.Frame request, TimeSpan transactionTimeout)
        {
            // base. is needed: this.RunRequest with the same argument types would resolve to this
            // method and recurse.
            base.RunRequest(request, transactionTimeout);
        }

        /// <summary>
        /// Starts transaction for device from passed NET0 request.
        /// Uses default timeout value.
        /// </summary>
        /// <param name="request">The request.</param>
        public void RunRequest(Protocols.Net0.Frame request)
        {
            this.RunRequest(request, this.Timeout);
        }

        /// <summary>
        /// Sends data to device.
        /// </summary>
        /// <param name="dataBytes">The data to send.</param>
        public void SendBytes(byte[] dataBytes)
        {
            // OnDataSent is raised only after SendData returns. It can also be raised from
            // DataSource_OnDataSent if the source reports the same send.
            this.DataSource.SendData(dataBytes);
            if (this.OnDataSent != null)
            {
                this.OnDataSent(this.DataSource, dataBytes);
            }
        }

        /// <summary>
        /// Enqueues the NET0 frame to be sent to device.
        /// </summary>
        /// <param name="net0FrameToSend">The NET0 frame to send.</param>
        public void SendNet0Frame(Protocols.Net0.Frame net0FrameToSend)
        {
            // If SendData throws, OnNet0FrameSent is not raised.
            this.DataSource.SendData(net0FrameToSend.EncodedData);
            if (this.OnNet0FrameSent != null)
            {
                this.OnNet0FrameSent(net0FrameToSend);
            }
        }

        /// <summary>
        /// Enqueues the frame to be sent to device.
        /// </summary>
        /// <param name="st1FrameToSend">The St1 frame to send.</param>
        public void SendSt1Frame(Protocols.St1.Frame st1FrameToSend)
        {
            // If SendData throws, OnSt1FrameSent is not raised.
            this.DataSource.SendData(st1FrameToSend.EncodedData);
            if (this.OnSt1FrameSent != null)
            {
                this.OnSt1FrameSent(st1FrameToSend);
            }
        }

        /// <summary>
        /// Determines whether can run next request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transactions">The transactions.</param>
        /// <returns>
        ///   <c>true</c> if can run next request; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanRunNextRequest(FrameBase request, List<TransactionNet0St1> transactions)
        {
            // Only one transaction runs at a time; a new request waits until the list is empty.
            return transactions.Count == 0;
        }

        /// <summary>
        /// Gets the transaction.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="transactionTimeout">The transaction timeout.</param>
        /// <returns>Transaction.</returns>
        /// <exception cref="System.Exception">Frame is neither NET0 nor ST1 protocol</exception>
        protected override TransactionNet0St1 GetTransaction(FrameBase request, TimeSpan transactionTimeout)
        {
            if (request is Protocols.St1.Frame)
            {
                return new TransactionNet0St1((Protocols.St1.Frame)request, transactionTimeout, this.DataSource);
            }

            if (request is Protocols.Net0.Frame)
            {
                return new TransactionNet0St1((Protocols.Net0.Frame)request, transactionTimeout, this.DataSource);
            }

            // Any FrameBase other than St1 or NET0 is rejected.
            throw new Exception("Frame is neither NET0 nor ST1 protocol");
        }

        /// <summary>
        /// Called when device should be disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            // Mirrors the subscriptions made in the constructor.
            this.DataSource.OnDataReceived -= this.DataSource_OnDataReceived;
            this.DataSource.OnDataSent -= this.DataSource_OnDataSent;
            this.DataSource.OnException -= this.Device_OnException;

            // Drops any half-assembled NET0 data.
            this._partial = null;

            // Subscribers are cleared before base.OnDisposing. OnDisposed is not cleared, so it is
            // still raised below.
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
                // Raised last, after the handlers are detached and the base has disposed.
                this.OnDisposed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when data source reports data were received.
        /// </summary>
        /// <param name="source">Data source.</param>
        /// <param name="dataReceived">Data received.</param>
        private void DataSource_OnDataReceived(IDataSource source, byte[] dataReceived)
        {
            // All incoming data goes through DataReceive, so subclasses see the same path as
            // external callers.
            this.DataReceive(dataReceived);
        }

        /// <summary>
        /// Handles the OnDataSent event of the DataSource control.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dataSent">The data sent.</param>
        private void DataSource_OnDataSent(IDataSource source, byte[] dataSent)
        {
            if (this.OnDataSent != null)
            {
                // The source reported by the data source is passed through unchanged.
                this.OnDataSent(source, dataSent);
            }
        }

        /// <summary>
        /// Handles the OnException event of the Device control.
        /// </summary>
        /// <param name="e">The Exception.</param>
        private void Device_OnException(Exception e)
        {
            if (this.OnExeption != null)
            {
                this.OnExeption(e);
            }
        }
    }
}
