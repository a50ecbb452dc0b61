using System.Collections.Generic;

namespace Torroza.Terminals.SonarMobile1.PortableDevices
{
    /// <summary>
    /// Represents a folder (container) of objects on a portable device.
    /// </summary>
    public class PortableDeviceFolder : PortableDeviceObject
    {
        public PortableDeviceFolder(string id, string name)
            : base(id, name)
        {
            // Starts empty so callers can add files and subfolders without a null check.
            Files = new List<PortableDeviceObject>();
        }


        /// <summary>
        /// The setter lets callers replace the whole list.
        /// </summary>
        public IList<PortableDeviceObject> Files { get; set; }
    }
}
