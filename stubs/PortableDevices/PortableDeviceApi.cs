// Stand-in for the Windows Portable Devices API (PortableDeviceApiLib, COM), used for the MTP phone terminals: the phone's
// storage is the folder named by the PORTABLE_DEVICE_FOLDER environment variable (default: <temp>/Phone); the phone is
// attached while that folder exists, and its id is the folder's path. Objects are the folder's files and subfolders, their
// ids are their paths below it; "DEVICE" is the root object, as in WPD.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace PortableDeviceApiLib
{
    public interface IPortableDeviceManager
    {
        void RefreshDeviceList();

        /// <summary>With a null array only the number of devices is given back in count; else the array is filled.</summary>
        void GetDevices(string[] pPnPDeviceIDs, ref uint pcPnPDeviceIDs);
    }

    public class PortableDeviceManager : IPortableDeviceManager
    {
        private string[] _devices = new string[0];

        public void RefreshDeviceList()
        {
            var folder = PortableDeviceClass.Folder;
            _devices = Directory.Exists(folder) ? new[] { Path.GetFullPath(folder) } : new string[0];
        }

        public void GetDevices(string[] pPnPDeviceIDs, ref uint pcPnPDeviceIDs)
        {
            if (pPnPDeviceIDs == null)
            {
                pcPnPDeviceIDs = (uint)_devices.Length;
                return;
            }
            pcPnPDeviceIDs = (uint)Math.Min(pPnPDeviceIDs.Length, _devices.Length);
            Array.Copy(_devices, pPnPDeviceIDs, (int)pcPnPDeviceIDs);
        }
    }

    public class PortableDeviceManagerClass : PortableDeviceManager
    {
    }

    public class PortableDeviceClass
    {
        public const string RootObjectId = "DEVICE";

        internal static string Folder => Environment.GetEnvironmentVariable("PORTABLE_DEVICE_FOLDER") ?? Path.Combine(Path.GetTempPath(), "Phone");

        private string _root;

        public void Open(string pszPnPDeviceID)
        {
            if (!Directory.Exists(pszPnPDeviceID)) throw new COMException("The device is not attached", unchecked((int)0x80070015));
            _root = pszPnPDeviceID;
        }

        public void Close()
        {
            _root = null;
        }

        /// <summary>The transfer protocol of the device (WPD_DEVICE_PROTOCOL).</summary>
        public string Protocol
        {
            get
            {
                LocalPath(RootObjectId);
                return "MTP: 1.00";
            }
        }

        private string LocalPath(string objectId)
        {
            if (_root == null) throw new COMException("The device is not open", unchecked((int)0x80070006));
            if (!Directory.Exists(_root)) throw new COMException("The device is not attached", unchecked((int)0x80070015));
            return objectId == RootObjectId ? _root : Path.Combine(_root, objectId);
        }

        private string ObjectId(string path)
        {
            return path.Substring(_root.Length).TrimStart(Path.DirectorySeparatorChar);
        }

        public string[] EnumObjects(string parentObjectId)
        {
            return Directory.GetFileSystemEntries(LocalPath(parentObjectId)).OrderBy(e => e, StringComparer.Ordinal).Select(ObjectId).ToArray();
        }

        public string GetObjectName(string objectId)
        {
            return Path.GetFileName(LocalPath(objectId));
        }

        public bool IsFolder(string objectId)
        {
            return Directory.Exists(LocalPath(objectId));
        }

        /// <summary>Copies the object's data into a file of this machine.</summary>
        public void ReadObject(string objectId, string targetFileName)
        {
            File.Copy(LocalPath(objectId), targetFileName, true);
        }

        public void Delete(string objectId)
        {
            File.Delete(LocalPath(objectId));
        }

        /// <summary>Creates an object under the parent from a file of this machine, named as that file; gives its id.</summary>
        public string CreateObjectWithPropertiesAndData(string parentObjectId, string sourceFileName)
        {
            var target = Path.Combine(LocalPath(parentObjectId), Path.GetFileName(sourceFileName));
            if (File.Exists(target)) throw new COMException("The object exists", unchecked((int)0x800700B7));
            File.Copy(sourceFileName, target);
            return ObjectId(target);
        }
    }
}
