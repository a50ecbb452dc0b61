/*
 * Abstract base for device entries: id and name are fixed at construction and can only be read
 * from outside.
 */
namespace PortableDevices
{
    public abstract class PortableDeviceObject
    {
        protected PortableDeviceObject(string id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
    }
}
