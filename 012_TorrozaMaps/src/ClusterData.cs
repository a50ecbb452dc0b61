/*
 * Groups a non-empty set of map measurement points under one shared location and records how many
 * there are. The constructor links every child back to the cluster through its Cluster property.
 * Changes to Location or Count raise PropertyChanged so bound views update, while replacing
 * Children raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using MapControl;
using Torroza.Maps.Annotations;

namespace Torroza.Maps
{
	public class ClusterData : INotifyPropertyChanged
	{
		private Location _location;
		private int _count;
		public event PropertyChangedEventHandler PropertyChanged;

		public Location Location
		{
			get { return _location; }
			set
			{
				_location = value;
				OnPropertyChanged();
			}
		}

		public int Count
		{
			get { return _count; }
			set
			{
				_count = value;
				OnPropertyChanged();
			}
		}

		private IEnumerable<MapMeasurementPoint> _children = new List<MapMeasurementPoint>();
		public IEnumerable<MapMeasurementPoint> Children
		{
			get { return _children; }
			set { _children = value; }
		}

		/// <summary>
		/// Throws on a null or empty sequence. The sequence is enumerated three times, so a lazy
		/// query runs once per pass.
		/// </summary>
		public ClusterData(double latitude, double longitude, IEnumerable<MapMeasurementPoint> children)
		{
			Children = children ?? throw new ArgumentNullException(nameof(children));
			if (!Children.Any())
			{
				throw new ArgumentException(nameof(children));
			}

			Location = new Location(latitude, longitude);
			_count = children.Count();
			foreach (var x in Children)
			{
				x.Cluster = this;
			}
		}

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
