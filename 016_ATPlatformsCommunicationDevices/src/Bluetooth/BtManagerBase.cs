/*
 * Manages one replaceable Bluetooth adapter for the app: it forwards the adapter's connect and
 * disconnect events, connects to paired devices, and starts or stops listening by sending fixed
 * byte frames. Each constructor stores its instance in a static slot that Current and BtDevice
 * read. Setting BluetoothAdapter detaches the handlers from the old adapter before attaching them
 * to the new one. With AutoStartStopListening on, the connect handler starts listening and the
 * disconnect handler stops it. Subclasses supply the platform parts: device info conversion, the
 * settings screen, the selection dialog and the data logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AT.Platforms.Communication.Devices.Bluetooth
{
    public abstract class BtManagerBase : IDisposable
    {

        #region Public fields

        public EventHandler Initialized;
        public bool AutoStartStopListening = true;
        #endregion

        #region Private fields

        /// <summary>
        /// Fixed command frames sent through the adapter: StopListening sends _breakAll,
        /// StartListening sends _startListeningWmbus, and CheckStatus sends _readStatus.
        /// </summary>
        private readonly byte[] _breakAll = { 0x00, 0x00, 0x00, 0x00, 0x24, 0 };
        private readonly byte[] _startListeningWmbus = { 0x40, 0x01, 0x00, 0x00, 0x24, 0x44 };
        private readonly byte[] _readStatus = { 0x08, 0, 0, 0, 0x44, 0x02 };
        /// <summary>
        /// Overwritten by every constructor, so the instance built last is the one Current and
        /// BtDevice use.
        /// </summary>
        private static BtManagerBase _current;
        private BluetoothAdapterBase _currentAdapter;

        #endregion

        #region Public properties

        public static BtManagerBase Current => _current;
        public BtDeviceInfoBase CurrentDevice => BluetoothAdapter?.CurrentDevice;

        public BluetoothAdapterBase BluetoothAdapter {
            get => _currentAdapter;
            // Order matters: handlers come off the old adapter while the field still holds it,
            // then go onto the new one.
            protected set
            {
                OnBluetoothAdapterChanging();
                _currentAdapter = value;
                OnBluetoothAdapterChanged();
            }
        }

        /// <summary>
        /// Set true only by StartListening once an adapter exists. StopListening returns at once
        /// when it is false, so a second stop does nothing.
        /// </summary>
        public bool Islistening { get; private set; }
        public bool BtError => BluetoothAdapter == null || BluetoothAdapter.HasError;

        #endregion

        #region Public Events


        public event BluetoothAdapterBase.DeviceDisconectedEventHandler OnDeviceDisconnect;
        public event BluetoothAdapterBase.DeviceConectedEventHandler OnDeviceConnect;
        #endregion

        #region Public methods


        /// <summary>
        /// Routes through the static instance rather than this, so the manager constructed last
        /// does the conversion. SetBluetoothConnectionAsync uses this method as its selector.
        /// </summary>
        public virtual BtDeviceInfoBase BtDevice(object device)
        {
            return _current.GetBtDeviceInfo(device);
        }

        #endregion

        #region Protected methods
        protected BtManagerBase()
        {
            _current = this;
            Initialized?.Invoke(this, null);
        }

        /// <summary>
        /// Gets the devices paired with the current bluetooth adapter.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<BtDeviceInfoBase> GetPairedDevices()
        {
            try
            {
                // Returns null, not an empty sequence, when no adapter is set.
                return BluetoothAdapter?.GetDevicePaired();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Called when the current bluetooth adapter will change.
        /// </summary>
        private void OnBluetoothAdapterChanging()
        {
            if (BluetoothAdapter == null)
                return;
            BluetoothAdapter.BtDeviceDisconnect -= _bluetoothAdapter_OnDeviceDisconnect;
            BluetoothAdapter.BtDeviceConnect -= _bluetoothAdapter_OnDeviceConnect;
        }

        /// <summary>
        /// Called when the current bluetooth adapter have changed.
        /// </summary>
        private void OnBluetoothAdapterChanged()
        {
            if (BluetoothAdapter == null)
                return;
            // Removing the handlers before adding them keeps each one attached only once, even if
            // the same adapter is assigned again.
            BluetoothAdapter.BtDeviceDisconnect -= _bluetoothAdapter_OnDeviceDisconnect;
            BluetoothAdapter.BtDeviceConnect -= _bluetoothAdapter_OnDeviceConnect;
            BluetoothAdapter.BtDeviceDisconnect += _bluetoothAdapter_OnDeviceDisconnect;
            BluetoothAdapter.BtDeviceConnect += _bluetoothAdapter_OnDeviceConnect;
        }

        /// <summary>
        /// Set Bluetooth connection if only one paired device.
        /// If more than one device, show the bluetooth device selection dialog.
        /// </summary>
        /// <returns></returns>
        public async Task SetBluetoothConnectionAsync()
        {
            try
            {                
                // Example: 0 paired devices or no adapter returns; 1 connects directly; 3 go
                // through BtDevice into the dialog, and a null choice ends without connecting.
                var pairedDevices = BluetoothAdapter?.GetDevicePaired().ToList();
                //no device
                if (pairedDevices == null || pairedDevices.Count == 0)
                {
                    return;
                }
                //only one device
                if (pairedDevices.Count == 1)
                {
                    await TryConnect(pairedDevices.FirstOrDefault());
                    return;
                }
                //more devices
                var selectedDevice = await  ShowSelectBluetoothDeviceDialog(pairedDevices.Select(BtDevice).ToArray());
                if(selectedDevice!=null)
                    await TryConnect(selectedDevice);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Picks the first paired device whose name matches exactly. Returns false for an empty
        /// name, no adapter or no match.
        /// </summary>
        public async Task<bool> TryConnect(string btDeviceName)
        {
            if (string.IsNullOrEmpty(btDeviceName))
                return false;
            var device = GetPairedDevices()?.FirstOrDefault(f => f.Name == btDeviceName);

            return device != null && await TryConnect(device).ConfigureAwait(false);
        }

        public async Task<bool> TryConnect(BtDeviceInfoBase device)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            if (BluetoothAdapter == null)
                return false;
            // Relies on the adapter exposing the device it was given as CurrentDevice. The device
            // stays disabled until Connect reports success.
            BluetoothAdapter.SetBtDevice(device);
            CurrentDevice.IsEnabled = false;
            try
            {
                if(await BluetoothAdapter.Connect().ConfigureAwait(false))
                {
                    CurrentDevice.IsEnabled = true;
                    return true;
                }
                if (BluetoothAdapter.HasError)
                {
                    foreach (var error in BluetoothAdapter.Errors)
                    {

                    }
                    // Clearing the errors after a failed attempt keeps HasError and BtError from
                    // reporting stale failures.
                    BluetoothAdapter.Errors.Clear();
                }
            }
            catch (Exception e)
            {
           }
            // On a false result or any exception, the device is cleared and the disconnect handler
            // runs. That handler may stop listening and raises OnDeviceDisconnect.
            BluetoothAdapter.SetBtDevice(null);
            _bluetoothAdapter_OnDeviceDisconnect();
            return false;
        }

        public abstract void LaunchBluetoothSettings();

        public abstract BtDeviceInfoBase GetBtDeviceInfo(object o);

        /// <summary>
        /// Clears the flag first, then cancels the adapter's token. The break frame is sent only if
        /// a device is still set.
        /// </summary>
        public async Task StopListening()
        {
            if (!Islistening)
                return;
            Islistening = false;
            if (_currentAdapter == null)
                return;

            _currentAdapter.Cancelation?.Cancel(false);
            if (_currentAdapter.CurrentDevice == null)
                return;
            await _currentAdapter.SendData(_breakAll, false);
        }

        public async Task StartListening()
        {
            if (_currentAdapter == null)
                return;
            // The flag is set before the frame is sent, so it reads true even while the send is
            // still pending.
            Islistening = true;
            await _currentAdapter.SendData(_startListeningWmbus, false).ConfigureAwait(false);
        }

        public async Task CheckStatus()
        {
            await SendData(_readStatus).ConfigureAwait(false);
        }

        /// <summary>
        /// Does nothing without an adapter. It passes true as the second SendData argument, while
        /// StartListening and StopListening pass false.
        /// </summary>
        public async Task SendData(byte[] dataToSend)
        {
            if (_currentAdapter == null)
                return;
            await _currentAdapter.SendData(dataToSend, true).ConfigureAwait(false);
        }
        #endregion

        #region EventHandler

        /// <summary>
        /// Detaches itself so a later disconnect event does not run it again; the connect handler
        /// attaches it again. Afterwards the device is disabled, listening is optionally stopped,
        /// the device is cleared and subscribers are notified.
        /// </summary>
        private void _bluetoothAdapter_OnDeviceDisconnect()
        {
            BluetoothAdapter.BtDeviceDisconnect -= _bluetoothAdapter_OnDeviceDisconnect;
            if (CurrentDevice != null)
                CurrentDevice.IsEnabled = false;
            if (AutoStartStopListening)
                StopListening();

            BluetoothAdapter.SetBtDevice(null);
            OnDeviceDisconnect?.Invoke();

        }

        public abstract void SetDataLogger(object dataLoger);

        public abstract Task<BtDeviceInfoBase> ShowSelectBluetoothDeviceDialog(ICollection<BtDeviceInfoBase> btDeviceInfos);

        /// <summary>
        /// Ignored when no device is set. Otherwise it attaches the disconnect handler exactly
        /// once, enables the device, clears old errors, optionally starts listening and raises
        /// OnDeviceConnect.
        /// </summary>
        private void _bluetoothAdapter_OnDeviceConnect()
        {
            if (CurrentDevice == null)
                return;
            BluetoothAdapter.BtDeviceDisconnect -= _bluetoothAdapter_OnDeviceDisconnect;
            BluetoothAdapter.BtDeviceDisconnect += _bluetoothAdapter_OnDeviceDisconnect;

            CurrentDevice.IsEnabled = true;
            BluetoothAdapter?.Errors?.Clear();
            if (AutoStartStopListening)
                StartListening();
            OnDeviceConnect?.Invoke();
        }

        #endregion

        #region IDisposable methods

        /// <summary>
        /// This is an explicit implementation, so it runs only through an IDisposable reference. It
        /// writes the field directly, bypassing the setter hooks, and a second call returns early.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_currentAdapter == null)
                return;
            _currentAdapter.BtDeviceDisconnect -= _bluetoothAdapter_OnDeviceDisconnect;
            _currentAdapter.BtDeviceConnect -= _bluetoothAdapter_OnDeviceConnect;

            _currentAdapter.Disconnect();
            _currentAdapter.Dispose();
            _currentAdapter = null;
        }

        #endregion

    }

}
