/*
 * Leaf device entry that adds nothing to the id and name its base stores.
 */
namespace PortableDevices
{
    public class PortableDeviceFile : PortableDeviceObject
    {
        public PortableDeviceFile(string id, string name)
            : base(id, name)
        {
        }
    }
}
