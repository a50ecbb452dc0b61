/*
 * Models one node of a route tree, where each node holds its own devices and child nodes and keeps
 * cached totals of devices, read devices and read devices with alarms. The totals add up
 * bottom-up: a node combines its own devices with the totals already cached on its children.
 * Initialize fills the totals, and Update recomputes them and then walks up through Parent so that
 * each ancestor recounts in turn. Disposing a node disposes its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AT;
using Apt.Utils;

namespace Torroza.Terminals.WindowsMobile.Database.Models
{
	/// <summary>
	/// Obiekt struktury drzewiastej trasy, obiektem tym może być obszar, punkt pomiarowy lub urządzenie,
	/// </summary>
	public abstract class RouteObject : DisposableBase
	{
		///////////////////////////////////////////////////////////////////////////////////////////////////////////
		#region Initialize

		protected RouteObject(RouteObject parent)
		{
			// Update uses Parent to carry recounts upward, so a null parent marks the root, where
			// that chain stops.
			Parent = parent;
		}

		/// <summary>
		/// Zwalnianie zasobów obiektu
		/// </summary>
		protected override void OnDisposing()
		{
			OnUpdated = null;

			// Disposing each child recurses through its own OnDisposing, so the whole subtree
			// below this node is released.
			Children.ForEach(e => e.Dispose());
			Children.Clear();

			Devices.ForEach(e => e.Dispose());
			Devices.Clear();
		}

		protected virtual void Initialize()
		{
			// These counts read the children's cached totals, so children must be initialized
			// before their parent or their zeros get summed in.
			DeviceCount = GetDeviceCount();
			ReadDeviceCount = GetReadDeviceCount();
			ReadDeviceWithAlarmsCount = GetReadDeviceWithErrorsCount();
		}

		#endregion
		
		//////////////////////////////////////////////////////////////////

		#region Properties

		private readonly List<RouteObject> _children = new List<RouteObject>();

		private readonly List<Device> _devices = new List<Device>();

		/// <summary>
		/// Typ elementu drzewa
		/// </summary>
		public abstract NodeTypes Type { get; }

		public RouteObject Parent { get; private set; }

		public List<RouteObject> Children
		{
			get { return _children; }
		}

		public List<Device> Devices
		{
			get { return _devices; }
		}

		/// <summary>
		/// Walks the tree depth-first, adding this node's own devices before those of each child in
		/// list order.
		/// </summary>
		public List<Device> GetAllDevices()
		{
			var result = new List<Device>();
			result.AddRange(Devices);

			foreach (var child in Children)
				result.AddRange(child.GetAllDevices());

			return result;
		}

		public event RouteElementEventHandler OnUpdated;

		public int DeviceCount { get; private set; }

		public virtual int ReadDeviceCount { get; set; }

		public virtual int ReadDeviceWithAlarmsCount { get; set; }

		public virtual int ReadDeviceWithErrorsCount { get; set; }

		public virtual bool HasReads { get; set; }

		#endregion
		
		//////////////////////////////////////////////////////////////////

		#region Methods

		public virtual void Update()
		{
			if (IsDisposed) return;

			// Measuring-point nodes keep their counts and HasReads as they are; the event and the
			// upward walk still run.
			if (Type != NodeTypes.PunktPomiarowy)
			{
				ReadDeviceCount = GetReadDeviceCount();
				ReadDeviceWithAlarmsCount = GetReadDeviceWithErrorsCount();
				// A node with no devices counts as having reads, since 0 >= 0.
				HasReads = ReadDeviceCount >= DeviceCount;
			}

			if (OnUpdated != null)
				OnUpdated(this);

			if (Parent != null)
				Parent.Update();
		}

		public virtual int GetDeviceCount()
		{
			var result = 0;
			result += Devices.Count;
			// Sums the children's cached DeviceCount values, so a stale child total is carried
			// into this node's total.
			Children.ForEach(e => result += e.DeviceCount);
			return result;
		}

		public virtual int GetReadDeviceCount()
		{
			return Devices.Count(e => e.HasReads) + Children.Sum(t => t.ReadDeviceCount);
		}

		public int GetReadDeviceWithErrorsCount()
		{
			return Devices.Count(e => e.HasReadDeviceAlarm || e.HasReadDiagnosticAlarm) + Children.Sum(t => t.ReadDeviceWithAlarmsCount);
		}

		public virtual NodeStates State
		{
			get
			{
				// For example, 4 devices with 2 read gives PartialRead, 4 read gives Read, and 0
				// devices gives NotRead.
				if (DeviceCount <= 0)
					return NodeStates.NotRead;

				if (ReadDeviceCount >= DeviceCount)
					return NodeStates.Read;

				if (ReadDeviceCount == 0)
					return NodeStates.NotRead;

				return NodeStates.PartialRead;
			}
		}

		public abstract string Name { get; }

		public abstract string Description { get; }

		#endregion
	}
}
