namespace Torroza.Terminals.SonarMobile1.PortableDevices
{
    /// <summary>
    /// Represents a file on a portable device.  Files differ from folders in that they do not contain branching information.
    /// A file has no children.
    /// </summary>
    public class PortableDeviceFile : PortableDeviceObject
    {
        /// <summary>
        /// Id and name are stored as given, with no checks on either.
        /// </summary>
        public PortableDeviceFile(string id, string name)
            : base(id, name)
        {

        }
    }
}
