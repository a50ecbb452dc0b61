/*
 * Base for items on a portable device, holding an id and a name that only the constructor sets.
 */
namespace Torroza.Terminals.SonarMobile1.PortableDevices
{
    public abstract class PortableDeviceObject
    {
        protected PortableDeviceObject(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }
}
