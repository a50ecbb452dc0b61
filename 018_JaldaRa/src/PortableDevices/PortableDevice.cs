using PortableDeviceApiLib;

namespace PortableDevices
{
    /// <summary>
    /// A portable (WPD/MTP) device found by PortableDeviceCollection; it is opened by Connect and lists its contents as a
    /// tree of folders and files.
    /// </summary>
    public class PortableDevice
    {
        private readonly PortableDeviceClass _device = new PortableDeviceClass();
        private bool _isConnected;

        public PortableDevice(string deviceId)
        {
            this.DeviceId = deviceId;
        }

        public string DeviceId { get; private set; }

        /// <summary>
        /// The transfer protocol, e.g. "MTP: 1.00"; the device must be connected.
        /// </summary>
        public string Protocol
        {
            get { return _device.Protocol; }
        }

        public bool isConnected()
        {
            return _isConnected;
        }

        public void Connect()
        {
            if (_isConnected) return;
            _device.Open(this.DeviceId);
            _isConnected = true;
        }

        public void Disconnect()
        {
            if (!_isConnected) return;
            _device.Close();
            _isConnected = false;
        }

        /// <summary>
        /// The device's root folder with all folders and files below it.
        /// </summary>
        public PortableDeviceFolder GetContents()
        {
            var root = new PortableDeviceFolder(PortableDeviceClass.RootObjectId, PortableDeviceClass.RootObjectId);
            EnumerateContents(root);
            return root;
        }

        private void EnumerateContents(PortableDeviceFolder parent)
        {
            foreach (var objectId in _device.EnumObjects(parent.Id))
            {
                var name = _device.GetObjectName(objectId);
                if (_device.IsFolder(objectId))
                {
                    var folder = new PortableDeviceFolder(objectId, name);
                    EnumerateContents(folder);
                    parent.Files.Add(folder);
                }
                else
                {
                    parent.Files.Add(new PortableDeviceFile(objectId, name));
                }
            }
        }

        public void DownloadFile(PortableDeviceFile file, string saveToPath)
        {
            _device.ReadObject(file.Id, saveToPath);
        }

        public void DeleteFile(PortableDeviceFile file)
        {
            _device.Delete(file.Id);
        }

        /// <summary>
        /// Sends a file of this machine into the folder of the given id, under the file's own name.
        /// </summary>
        public void TransferContentToDevice(string fileName, string parentObjectId)
        {
            _device.CreateObjectWithPropertiesAndData(parentObjectId, fileName);
        }
    }
}
