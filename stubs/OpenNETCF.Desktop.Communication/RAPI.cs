// Stand-in for OpenNETCF's desktop RAPI (ActiveSync remote file access): the handheld's storage is the folder named by the
// RAPI_DEVICE_FOLDER environment variable (default: <temp>/Handheld); the handheld is present while that folder exists,
// and ActiveSync raises Active/Disconnect when it appears/disappears. Device paths ("/Program Files/...") map into it.
using System;
using System.IO;
using System.Threading;

namespace OpenNETCF.Desktop.Communication
{
    public delegate void ActiveHandler();
    public delegate void DisconnectHandler();

    public class ActiveSync : IDisposable
    {
        private readonly Func<bool> _present;
        private readonly Timer _timer;
        private bool _wasPresent;

        internal ActiveSync(Func<bool> present)
        {
            _present = present;
            _wasPresent = present();
            _timer = new Timer(_ => Poll(), null, 200, 200);
        }

        public event ActiveHandler Active;
        public event DisconnectHandler Disconnect;

        private void Poll()
        {
            var present = _present();
            if (present == _wasPresent) return;
            _wasPresent = present;
            if (present) Active?.Invoke();
            else Disconnect?.Invoke();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }

    public class RAPI : IDisposable
    {
        private readonly string _root = Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER") ?? Path.Combine(Path.GetTempPath(), "Handheld");

        public RAPI()
        {
            ActiveSync = new ActiveSync(() => DevicePresent);
        }

        public ActiveSync ActiveSync { get; private set; }

        public bool DevicePresent { get { return Directory.Exists(_root); } }

        public bool Connected { get; private set; }

        public void Connect()
        {
            if (!DevicePresent) throw new RAPIException("No device connected");
            Connected = true;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        private string LocalPath(string devicePath)
        {
            if (!Connected) throw new RAPIException("Not connected");
            return Path.Combine(_root, devicePath.Replace('\\', '/').TrimStart('/'));
        }

        public bool DeviceFileExists(string remoteFileName)
        {
            return File.Exists(LocalPath(remoteFileName));
        }

        public void CopyFileFromDevice(string localFileName, string remoteFileName)
        {
            File.Copy(LocalPath(remoteFileName), localFileName, true);
        }

        public void CopyFileToDevice(string localFileName, string remoteFileName)
        {
            File.Copy(localFileName, LocalPath(remoteFileName), true);
        }

        public void MoveDeviceFile(string existingFileName, string newFileName)
        {
            File.Move(LocalPath(existingFileName), LocalPath(newFileName));
        }

        public void DeleteDeviceFile(string fileName)
        {
            File.Delete(LocalPath(fileName));
        }

        public void Dispose()
        {
            Disconnect();
            ActiveSync.Dispose();
        }
    }

    public class RAPIException : Exception
    {
        public RAPIException(string message) : base(message) { }
    }
}
