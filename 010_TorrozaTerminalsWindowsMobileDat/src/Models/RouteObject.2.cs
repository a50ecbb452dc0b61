/*
 * Base for every element of a route tree: each element holds its own devices and child elements,
 * and caches device, read and alarm counts summed from its devices and its children's cached
 * values. Initialize fills these counts once. Update recomputes them, raises OnUpdated and walks
 * up through Parent so every ancestor is refreshed. Disposal tears down the whole subtree.
 */
using System.Collections.Generic;
using System.Linq;
using AT.Utils;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public  abstract class RouteObject : DisposableBase
    {
        public abstract NodeTypes Type { get; }

        public RouteObject Parent { get; private set; }

        private readonly List<RouteObject> _children = new List<RouteObject>();
        private readonly List<Device> _devices = new List<Device>();

        public List<RouteObject> Children
        {
            get { return _children; }
        }

        public List<Device> Devices
        {
            get { return _devices; }
        }

        /// <summary>
        /// Collects recursively and depth-first: this element's own devices come first, then each
        /// child's full list in child order.
        /// </summary>
        public List<Device> GetAllDevices()
        {
            var lst = new List<Device>();

            lst.AddRange(Devices);

            foreach (var ch in Children)
            {
                lst.AddRange(ch.GetAllDevices());
            }

            return lst;
        }

        public event RouteElementEventHandler OnUpdated;

        public abstract string Name { get; }
        public abstract string Description { get; }

        public int DeviceCount { get; private set; } 
        public virtual int ReadDeviceCount { get; set; }
        public virtual int ReadDeviceWithAlarmsCount { get; set; }
        public virtual int ReadDeviceWithErrorsCount { get; set; }
        public virtual bool HasReads { get; set; }

        protected RouteObject(RouteObject parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// The alarm count is filled from GetReadDeviceWithErrorsCount, which counts devices that
        /// have a device alarm or a diagnostic alarm.
        /// </summary>
        protected virtual void Initialize()
        {
            DeviceCount = GetDeviceCount();
            ReadDeviceCount = GetReadDeviceCount();
            ReadDeviceWithAlarmsCount = GetReadDeviceWithErrorsCount();
        }

        public virtual void Update()
        {
            if (IsDisposed)
                return;

            // Elements of type PunktPomiarowy keep their counts, while others recompute from their
            // children's cached values. HasReads then becomes true once the read count reaches
            // DeviceCount, for example 4 of 4, or 0 of 0.
            if (Type != NodeTypes.PunktPomiarowy)
            {
                ReadDeviceCount = GetReadDeviceCount();
                ReadDeviceWithAlarmsCount = GetReadDeviceWithErrorsCount();
                HasReads = ReadDeviceCount >= DeviceCount;
            }

            if (OnUpdated != null)
                OnUpdated(this);

            // Recursing to the parent lets a change at a leaf refresh every ancestor up to the
            // root.
            if(Parent != null) // Gdy jest to Element to Parent będzie nullem
                Parent.Update();
        }

        public virtual int GetDeviceCount()
        {
            var result = 0;
            result += Devices.Count;
            // This adds each child's cached DeviceCount rather than a fresh count, so the children
            // must already be initialized.
            Children.ForEach(e => result += e.DeviceCount);
            return result;
        }

        public virtual int GetReadDeviceCount()
        {
            var cnt = 0;
            cnt += Devices.Count(e=>e.HasReads);
            cnt += Children.Sum(t => t.ReadDeviceCount);
            return cnt;
        } 
        
        public int GetReadDeviceWithErrorsCount()
        {
            var cnt = 0;
            cnt += Devices.Count(e=>e.HasReadDeviceAlarm || e.HasReadDiagnosticAlarm);
            cnt += Children.Sum(t => t.ReadDeviceWithAlarmsCount);
            return cnt;
        }

        public virtual NodeStates State
        {
            get
            {
                // For example, 0 devices gives NotRead, 5 of 5 read gives Read, 0 of 5 gives
                // NotRead, and 2 of 5 gives PartialRead.
                if (DeviceCount <= 0)
                    return NodeStates.NotRead;
                if (ReadDeviceCount >= DeviceCount)
                    return NodeStates.Read;
                return ReadDeviceCount == 0 ? NodeStates.NotRead : NodeStates.PartialRead;
            }
        }

        protected override void OnDisposing()
        {
            // Subscribers are dropped before the children and devices are disposed and cleared.
            OnUpdated = null;
            Children.ForEach( e => { e.Dispose();});
            Children.Clear();
            Devices.ForEach(e => e.Dispose());
            Devices.Clear();
        }
    }
}
