/*
 * Provides a shared base for platform Bluetooth serial adapters, exposing each one both as a
 * Bluetooth adapter and as a generic data source. Subclasses supply connecting, the paired-device
 * lookup and the raw writes and reads. They call the protected Raise methods, which fan data and
 * link changes out to two parallel event sets. Callers choose a device with SetBtDevice before
 * sending; SendData writes through StoreAsync and then starts a background read.
 */
using AT.Prototypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public abstract class BluetoothAdapterBase : IBluetoothAdapter
    {
        /// <summary>
        /// IsOpen reports this flag; only the constructor writes it here, so keeping it current
        /// falls to subclasses.
        /// </summary>
        protected bool Connected;

        public bool HasError
        {
            // True only when the list exists and holds at least one entry; a null list counts as
            // no error.
            get { return Errors != null && Errors.Any(); }
        }
        public IList<Exception> Errors { get; set; }
        public static readonly string SppServiceGuidString = "00001101-0000-1000-8000-00805F9B34FB";
        /// <summary>
        /// The well-known Bluetooth Serial Port Profile UUID, parsed once from the string above.
        /// </summary>
        public static readonly Guid RfcommSppServiceUuid = Guid.Parse(SppServiceGuidString);
        public BtDeviceInfoBase CurrentDevice { get; protected set; }
        public abstract IDataLogger DataLogger { get; set; }
        public event DataReceivedEventHandler BtDataReceived;
        public event DataSentEventHandler BtDataSent;
        public delegate void DeviceDisconectedEventHandler();
        public event DeviceDisconectedEventHandler BtDeviceDisconnect;
        public delegate void DeviceConectedEventHandler();
        public event DeviceConectedEventHandler BtDeviceConnect;
        /// <summary>
        /// Gets or sets the cancelation.
        /// </summary>
        /// <value>The cancelation.</value>
        public CancellationTokenSource Cancelation { get; set; }

        protected BluetoothAdapterBase()
        {
            Errors = new List<Exception>();
            Connected = false;
        }

        public void SetBtDevice(BtDeviceInfoBase device)
        {
            CurrentDevice = device;
        }

        protected abstract Task StoreAsync(byte[] dataToSend);
        protected abstract Task StartReadAsync();
        protected abstract void InputStreamFlushAsync();

        public virtual async Task<bool> Connect()
        {
            return await ConnectAsync().ConfigureAwait(false);
        }
        protected abstract Task<bool> ConnectAsync();
        public virtual IEnumerable<BtDeviceInfoBase> GetDevicePaired()
        {
            // Task.Run moves the async lookup off the caller's synchronization context, so
            // blocking on Result cannot wait on that same context.
            return Task.Run(() => GetDevicePairedAsync()).Result;
        }
        protected abstract Task<ICollection<BtDeviceInfoBase>> GetDevicePairedAsync();

        public bool IsOpen
        {
            get { return Connected; }
        }
        public int WriteTimeout { get; set; }
        public byte[] ReceivedBytes { get; set; }

        public void BeginRead()
        {
            throw new NotImplementedException();
        }

        public void Open()
        {
            // The task from Connect is not awaited, so Open returns before the connection attempt
            // has finished.
            Connect();
        }
        public void Close()
        {

        }

        /// <summary>
        /// Starts a send followed by a read and returns true at once, without waiting for the write
        /// to finish.
        /// </summary>
        bool IDataSource.SendData(byte[] dataToSend)
        {
            SendData(dataToSend, true);
            return true;
        }
        public event DataReceivedEventHandler OnDataReceived;
        public event DataSentEventHandler OnDataSent;
        public event DataSourceExceptionEventHandler OnException;
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }
        public async Task SendData(byte[] dataToSend)
        {
            await SendData(dataToSend, true);
        }
        public async Task SendData(byte[] dataToSend, bool startRead)
        {
            if (dataToSend == null)
                throw new ArgumentNullException("dataToSend");


            // A device must be chosen with SetBtDevice first. Dispose clears it, so any send after
            // disposal fails here.
            if (CurrentDevice == null)
            {
                throw new NullReferenceException("CurrentDevice");
            }

            // The write finishes before the read starts, so the read picks up the reply to this
            // request.
            await StoreAsync(dataToSend).ConfigureAwait(false);

            // The task from StartReadAsync is not awaited; received data arrives later through
            // RaiseDataReceived.
            if (startRead)
                StartReadAsync();
        }
        protected virtual void RaiseDataReceived(BluetoothAdapterBase source, byte[] datareceived)
        {

            // The data is stored before the handlers run so they can read ReceivedBytes.
            // OnDataReceived fires before BtDataReceived.
            ReceivedBytes = datareceived;

            if (this.OnDataReceived != null)
                this.OnDataReceived(source, datareceived);

            if (this.BtDataReceived != null)
                this.BtDataReceived(source, datareceived);
        }

        protected virtual void RaiseDataSent(BluetoothAdapterBase source, byte[] datasent)
        {

            // Here the Bluetooth-specific event fires first, the reverse of the order in
            // RaiseDataReceived.
            if (this.BtDataSent != null)
                this.BtDataSent(source, datasent);

            if (this.OnDataSent != null)
                this.OnDataSent(source, datasent);

        }

        protected virtual void RaiseDeviceDisconnect()
        {
            if (BtDeviceDisconnect != null)
                BtDeviceDisconnect();
        }
        protected virtual void RaiseDeviceConnect()
        {
            if (BtDeviceConnect != null)
                BtDeviceConnect();
        }

        public void Dispose()
        {
            // The subclass's Disconnect runs before the device reference is dropped.
            Disconnect();
            CurrentDevice = null;
        }

        public abstract bool CheckBluetoothEnabled();

        public abstract void TurnOnAdapter();
        public abstract void Disconnect();
    }
}
