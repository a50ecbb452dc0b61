/*
 * Device entry that can contain children; Files starts as an empty list for each instance and may
 * be replaced through its public setter.
 */
using System.Collections.Generic;

namespace PortableDevices
{
    public class PortableDeviceFolder : PortableDeviceObject
    {
        public PortableDeviceFolder(string id, string name)
            : base(id, name)
        {
            Files = new List<PortableDeviceObject>();
        }

        public IList<PortableDeviceObject> Files { get; set; }
    }
}
