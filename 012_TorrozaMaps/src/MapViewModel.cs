/*
 * Keeps a map's measurement points in sync with a local database model and shows them as single
 * pins or as clusters. SetDatabase loads every point that has both coordinates into a dictionary
 * keyed by Id and subscribes to removals from the model. The add, remove and geocoding methods
 * write coordinates back to the model, save it and update that dictionary. Cluster then rebuilds
 * the two observable collections the map binds to, running DBSCAN at a distance threshold derived
 * from the current zoom.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Torroza.Controls;
using Torroza.Controls.Mvvm;
using Torroza.Database.Local;
using MapControl;
using Torroza.Models.Routes;
using Torroza.Maps.Clustering;
using System.Windows;
using Model = Torroza.Database.Local.Model;

namespace Torroza.Maps
{
	public class MapViewModel : ViewModelBase
	{
		#region Fields

		private Model _modelSet;


		#endregion

		#region Properties

		public MapLayers MapLayers { get; } = new MapLayers();

		public ObservableCollection<MapMeasurementPoint> MeasurementPoints { get; } = new ObservableCollection<MapMeasurementPoint>();
		public ObservableCollection<ClusterData> Clusters { get; } = new ObservableCollection<ClusterData>();

		/// <summary>
		/// Start view of the map; the setter raises MapCenter but does not trigger reclustering.
		/// </summary>
		private Location _mapCenter = new Location(54.47, 17.045);

		private double _zoomLevel = 13;
		/// <summary>
		/// Zoom used by the last clustering run, so small zoom changes can skip reclustering;
		/// starts at 0.
		/// </summary>
		private double _lastZoom;
		private bool _allowMapEdition;
		private RelayCommand _geoDecodeCommand;
		/// <summary>
		/// Master set of pins, one per Id; MeasurementPoints and Clusters are derived from it on
		/// every Cluster run.
		/// </summary>
		private readonly Dictionary<Guid, MapMeasurementPoint> _measurementPoints = new Dictionary<Guid, MapMeasurementPoint>();

		public bool AllowMapEdition
		{
			get => _allowMapEdition;
			set
			{
				_allowMapEdition = value;
				RaisePropertyChanged("AllowMapEdition");
				// The geocoding command's CanExecute reads this flag, so the command is re-queried
				// whenever it changes.
				GeoDecodeCommand.RaiseCanExecuteChanged();
			}
		}

		public Location MapCenter
		{
			get => _mapCenter;
			set
			{
				_mapCenter = value;
				RaisePropertyChanged("MapCenter");
			}
		}
		public double ZoomLevel
		{
			get => _zoomLevel;
			set
			{
				_zoomLevel = value;
				RaisePropertyChanged("ZoomLevel");
				
				// Not forced, so zoom changes under 0.01 since the last run do nothing.
				Cluster(false);
			}
		}

		public RelayCommand GeoDecodeCommand
		{
			get
			{
				return _geoDecodeCommand ?? (_geoDecodeCommand = new RelayCommand(async () => await OnGeoDecodeCommandExecuted(), () => AllowMapEdition));
			}
		}



		#endregion

		#region Methods

		/// <summary>
		/// modelSet must not be null, since its points are read right away. The old model is
		/// unsubscribed first so a swap does not leave two handlers.
		/// </summary>
		internal void SetDatabase(Model modelSet)
		{
			if (_modelSet != null)
			{
				_modelSet.CollectionChanged -= ModelSetOnCollectionChanged;
			}

			_modelSet = modelSet;

			var measurementPoints = _modelSet.MeasurementPoint.Where(e => e.Latitude != null && e.Longitude != null);

			_measurementPoints.Clear();

			foreach (var measurementPoint in measurementPoints)
			{
				AddMeasurementPoint(measurementPoint);
			}

			Cluster(true);

			_modelSet.CollectionChanged += ModelSetOnCollectionChanged;
		}

		/// <summary>
		/// Only removals are handled: removed points leave the dictionary and the map is
		/// reclustered. Added items are ignored here.
		/// </summary>
		private void ModelSetOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				RemoveMeasurementPoints(e.OldItems.OfType<MeasurementPoint>());
				Cluster(true);
			}
		}

		private async Task OnGeoDecodeCommandExecuted()
		{
			// With no model or no address nodes there is nothing to geocode, and the busy flag is
			// never raised.
			if (_modelSet?.AddressNode is null)  return;

			BusyAgregator.IsBusyChanged(this, true);

			var tracker = new CoordinateTracker();

			try
			{
				var buildings = _modelSet.AddressNode.Where(e => e.AddressNodeType_Id == (int)AddressNodeTypes.Building)
					.ToArray();

				foreach (var building in buildings)
				{
					try
					{
						// A lookup that throws skips only that building, and the loop goes on with
						// the next one.
						var coordinates = await tracker.GetCoordinates(building.GetAddressString());

						if (coordinates != null)
						{
							// The tuple holds longitude first and latitude second, so the two
							// items are swapped when the Location is built.
							var longitude = Convert.ToDouble(coordinates.Item1);
							var location = new Location(Convert.ToDouble(coordinates.Item2), longitude);
							// No per-node busy toggling or its own use of the indicator, since
							// this method already holds the busy flag for the whole run.
							AddAddressNode(building, location, false);
						}
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				throw;
			}
			finally
			{
				// Runs even when the outer try throws, so the map shows every building placed so
				// far and the busy flag is cleared.
				Cluster(true);
				BusyAgregator.IsBusyChanged(this, false);
			}
		}

		/// <summary>
		/// Assigns one location to a Building, Staircase or Local node, to all its child nodes and
		/// to every measurement point under them. Any other or null node type writes nothing, but
		/// the model is still saved and reclustered.
		/// </summary>
		internal void AddAddressNode(AddressNode addressNode, Location location, bool useBusyIndicator = true)
		{
			if (useBusyIndicator)
			{
				BusyAgregator.IsBusyChanged(this, true);
			}

			MapItemType? itemType;
			switch (addressNode?.Type)
			{
				case AddressNodeTypes.Building:
					itemType = MapItemType.Building;
					break;
				case AddressNodeTypes.Staircase:
					itemType = MapItemType.Staircase;
					break;
				case AddressNodeTypes.Local:
					itemType = MapItemType.Local;
					break;
				default:
					itemType = null;
					break;
			}

			if (itemType.HasValue)
			{
				var latitude = Convert.ToDecimal(location.Latitude);
				var longitude = Convert.ToDecimal(location.Longitude);

				var nodes = addressNode.GetAllChildNodes().ToList();
				nodes.Add(addressNode);

				foreach (var node in nodes)
				{
					node.Latitude = latitude;
					node.Longitude = longitude;

					foreach (var measurementPoint in node.MeasurementPoints.OfType<MeasurementPoint>())
					{
						AddPushPin(new MapMeasurementPoint(measurementPoint, location));
						measurementPoint.Latitude = latitude;
						measurementPoint.Longitude = longitude;
					}
				}
			}

			_modelSet?.SaveUpdatedData();
			Cluster(true);

			if (useBusyIndicator)
			{
				BusyAgregator.IsBusyChanged(this, false);
			}
		}

		/// <summary>
		/// Places one point, stores its coordinates as decimals in the model, then reclusters so
		/// the pin shows.
		/// </summary>
		internal void AddMeasurementPoint(MeasurementPoint measurementPoint, Location location)
		{
			if (measurementPoint is null) throw new ArgumentNullException(nameof(measurementPoint));
			if (location is null) throw new ArgumentNullException(nameof(location));

			AddPushPin(new MapMeasurementPoint(measurementPoint, location));

			measurementPoint.Latitude = Convert.ToDecimal(location.Latitude);
			measurementPoint.Longitude = Convert.ToDecimal(location.Longitude);

			_modelSet?.ModifyMeasurementPoint(measurementPoint);

			Cluster(true);
		}

		/// <summary>
		/// Loads a point at its stored coordinates, used when the database is first read; points
		/// missing either coordinate are skipped.
		/// </summary>
		private void AddMeasurementPoint(MeasurementPoint measurementPoint)
		{
			if (measurementPoint != null && measurementPoint.Latitude != null && measurementPoint != null &&
				measurementPoint.Longitude != null)
			{
				AddPushPin(new MapMeasurementPoint(measurementPoint));
			}
		}



		/// <summary>
		/// Unknown Ids are ignored; pass false to batch several removals and cluster once at the
		/// end.
		/// </summary>
		internal void RemoveMeasurementPoint(MapMeasurementPoint pushPin, bool doClustering)
		{
			if (!_measurementPoints.ContainsKey(pushPin.Id)) return;

			_measurementPoints.Remove(pushPin.Id);
			if (doClustering)
			{
				Cluster(true);
			}
		}

		internal void AddMeasurementPoints(IEnumerable<MeasurementPoint> measurementPoints, Location location)
		{

			// Null entries are skipped; every other point gets the same location, so they collapse
			// into one grouped marker.
			foreach (var measurementPoint in measurementPoints.Where(e => e != null))
			{
				AddPushPin(new MapMeasurementPoint(measurementPoint, location));

				measurementPoint.Latitude = Convert.ToDecimal(location.Latitude);
				measurementPoint.Longitude = Convert.ToDecimal(location.Longitude);
			}

			_modelSet.SaveUpdatedData();
			Cluster(true);
			BusyAgregator.IsBusyChanged(this, false);
		}

		/// <summary>
		/// Only the dictionary changes here; the bound collections stay as they are until the next
		/// Cluster call.
		/// </summary>
		internal void RemoveMeasurementPoints(IEnumerable<MapMeasurementPoint> pushPins)
		{
			BusyAgregator.IsBusyChanged(this, true);
			foreach (var item in pushPins)
			{
				if (_measurementPoints.ContainsKey(item.Id))
				{
					_measurementPoints.Remove(item.Id);
				}
			}

			_modelSet.SaveUpdatedData();
			BusyAgregator.IsBusyChanged(this, false);
		}

		internal void RemoveMeasurementPoints(IEnumerable<MeasurementPoint> measurementPoints)
		{
			BusyAgregator.IsBusyChanged(this, true);
			foreach (var item in measurementPoints)
			{
				if (_measurementPoints.ContainsKey(item.Id))
				{
					_measurementPoints.Remove(item.Id);
				}
			}

			_modelSet.SaveUpdatedData();
			BusyAgregator.IsBusyChanged(this, false);
		}

		/// <summary>
		/// Replacing by Id keeps a single pin per point; the most recent location wins.
		/// </summary>
		private void AddPushPin(MapMeasurementPoint pushPin)
		{
			if (_measurementPoints.ContainsKey(pushPin.Id))
			{
				_measurementPoints.Remove(pushPin.Id);
			}
			_measurementPoints.Add(pushPin.Id, pushPin);
		}

		/// <summary>
		/// Rebuilds the bound pins and clusters from the dictionary. Points with identical
		/// coordinates are first grouped, so DBSCAN clusters coordinate groups, not single points.
		/// </summary>
		private void Cluster(bool forceClustering)
		{
			Func<MapMeasurementPoint, double> lat  = e => e.Location.Latitude;
			Func<MapMeasurementPoint, double> lon  = e => e.Location.Longitude;
			Func<DbscanPoint<IGrouping<Tuple<double, double>, MapMeasurementPoint>>, double> latComp  = e => e.Feature.Key.Item1;
			Func<DbscanPoint<IGrouping<Tuple<double, double>, MapMeasurementPoint>>, double> lonComp  = e => e.Feature.Key.Item2;

			if (!forceClustering && Math.Abs(_lastZoom - ZoomLevel) < 0.01) return;

			// The threshold halves with each zoom step. At zoom 13: 591657550.5 / 2^12 ≈ 144447.6,
			// / 10^7 ≈ 0.01444, / 3 ≈ 0.00481 degrees.
			var epsilon = 591657550.5 / Math.Pow(2, ZoomLevel - 1) / 10000000 / 3.0;

			_lastZoom = ZoomLevel;

			Debug.Write(_measurementPoints.Values.Count + " => ");

			var res = RunClusteringAlgorithm(_measurementPoints.Values, epsilon, 2);

			var measurementPoints = new List<MapMeasurementPoint>();
			var clusters = new List<ClusterData>();

			foreach (var noise in res.Noise)
			{
				// A noise group holding one point is shown as a plain pin, and its Cluster
				// reference is cleared.
				if (noise.Feature.Count() == 1)
				{
					var item = noise.Feature.First();
					item.Cluster = null;
					measurementPoints.Add(item);
				}
				else
				{
					// Several points sharing one coordinate: min and max are equal, so the marker
					// sits exactly at that shared location.
					var lat2      = (noise.Feature.Max(lat) + noise.Feature.Min(lat)) / 2.0;
					var lon2      = (noise.Feature.Max(lon) + noise.Feature.Min(lon)) / 2.0;
					var clusterData = new ClusterData(lat2, lon2, noise.Feature);
					clusters.Add(clusterData);
				}
			}

			foreach (var clusterNumber in res.Clusters)
			{
				// The cluster marker sits at the centre of the bounding box of its groups, not at
				// the mean of its points.
				var lat3 = (clusterNumber.Value.Max(latComp) + clusterNumber.Value.Min(latComp)) / 2.0;
				var lon3 = (clusterNumber.Value.Max(lonComp) + clusterNumber.Value.Min(lonComp)) / 2.0;
				var synthesizedFeature = clusterNumber.Value.SelectMany(measurementPoint =>
					measurementPoint.Feature);
				
				var clusterData = new ClusterData(lat3, lon3, synthesizedFeature);
				clusters.Add(clusterData);
			}

			//Clear NoCluster & Clusters
			Application.Current.Dispatcher.Invoke(() => {
				MeasurementPoints.Clear();
				measurementPoints.ForEach((e) => MeasurementPoints.Add(e));
				Clusters.Clear();
				clusters.ForEach((e) => Clusters.Add(e));
			});
		}

		/// <summary>
		/// Planar distance in degrees between two coordinate groups, with latitude and longitude
		/// weighted equally.
		/// </summary>
		private static double EuclidienDistance(IGrouping<Tuple<double, double>, MapMeasurementPoint> feature1,
			IGrouping<Tuple<double, double>, MapMeasurementPoint> feature2)
		{
			return Math.Sqrt((feature1.Key.Item2 - feature2.Key.Item2) * (feature1.Key.Item2 - feature2.Key.Item2) +
							 (feature1.Key.Item1 - feature2.Key.Item1) * (feature1.Key.Item1 - feature2.Key.Item1));
		}

		private DbscanResult<IGrouping<Tuple<double, double>, MapMeasurementPoint>> RunClusteringAlgorithm(
			IEnumerable<MapMeasurementPoint> features,
			double epsilon,
			int minimumPoints)
		{
			Func<MapMeasurementPoint, Tuple<double, double>> coordinates = (e) => new Tuple<double, double>(e.Location.Latitude, e.Location.Longitude);

			// Grouping by exact (latitude, longitude) means points stacked at one spot count as a
			// single DBSCAN point.
			var dic = features.GroupBy(coordinates).ToArray();

			var cluster = new DbscanAlgorithm<IGrouping<Tuple<double, double>, MapMeasurementPoint>>(EuclidienDistance);
			var clusters = cluster.ComputeClusterDbscan(dic.ToArray(), epsilon, minimumPoints);
			Debug.Write(clusters.Clusters.Count);

			return clusters;
		}



		/// <summary>
		/// Detaching the handler stops the model's event from calling into this view model after it
		/// is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (_modelSet != null)
			{
				_modelSet.CollectionChanged -= ModelSetOnCollectionChanged;
				_modelSet = null;
			}
		}

		#endregion
	}
}
