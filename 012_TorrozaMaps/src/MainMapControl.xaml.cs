/*
 * Hosts the map, creates its own MapViewModel as DataContext, and feeds it the database whenever
 * ModelsSet changes, centring the view on the loaded points. It also moves points by drag and
 * drop. A left press on a map item records where the item sits relative to the cursor and runs a
 * blocking drag. OnMapDrop then turns the drop position into a location and, depending on the
 * first data format, adds a tree node or point or moves existing map points. The press and the
 * drop share _startPoint, _shiftPoint and _isDraggingStarted.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models;
using Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels;
using Torroza.Database.Local;
using MapControl;
using MapControl.Caching;
using LocationCollection = MapControl.LocationCollection;

namespace Torroza.Maps
{
	/// <summary>
	/// Interaction logic for MainMapControl.xaml
	/// </summary>
	public partial class MainMapControl : UserControl
	{
		/// <summary>
		/// Null once DataContext holds anything else, which is why every handler checks it.
		/// </summary>
		private MapViewModel ViewModel
		{
			get
			{
				return DataContext as MapViewModel;
			}
		}

		private Window _dummyDragSource;
		private MapItem _realDragSource;
		bool _isDraggingStarted;
		/// <summary>
		/// Offset from the press point to the dragged item's on-screen position, used to snap
		/// near-stationary drops onto the item.
		/// </summary>
		Point _shiftPoint;
		Point _startPoint;

		public Model ModelsSet
		{
			get
			{
				return (Model)GetValue(ModelsSetProperty);
			}
			set
			{
				SetValue(ModelsSetProperty, value);
			}
		}

		public static readonly DependencyProperty ModelsSetProperty;

		static MainMapControl()
		{
			ModelsSetProperty = 
				DependencyProperty.Register("ModelsSet",
					typeof(Model), 
					typeof(MainMapControl),
					new PropertyMetadata(null, ModelsSetChanged));
			// Failures setting up tile loading are swallowed, so registering the property and
			// building the control still succeed.
			try
			{
				ImageLoader.HttpClient.DefaultRequestHeaders.Add("User-Agent", "XAML Map Control Test Application");
				TileImageLoader.Cache = new ImageFileCache(TileImageLoader.DefaultCacheFolder);
			}
			catch (Exception)
			{
			}
		}

		public MainMapControl()
		{
			InitializeComponent();
			DataContext = new MapViewModel();
			this.Loaded += OnLoaded;
		}

		private async void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Detached first so the cache clean runs once even if the control is loaded again.
			this.Loaded -= OnLoaded;
			// Workaround for the 'TaskCanceledException:A task was canceled' issue causing the tile cache to stop working when the 
			// HttpClient.Timeout is reached while there are still pending requests, by cleaning the ImageFileCache with some delay after startup.
			var cache = TileImageLoader.Cache as ImageFileCache;
			if (cache != null)
			{
				await Task.Delay(2000);
				await cache.Clean();
			}
		}

		private static void ModelsSetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctrl = d as MainMapControl;
			if (ctrl != null)
			{
				var models = e.NewValue as Model;
				// Only a non-null value is pushed on, so clearing the property leaves the view
				// model's data as it was.
				if (models != null)
				{
					ctrl.SetDatabase(models);
				}
			}
		}

		private void SetDatabase(Model modelSet)
		{
			if (ViewModel != null)
			{
				ViewModel.SetDatabase(modelSet);

				// With no points the view model still gets the data, but the map centre stays
				// where it was.
				if (modelSet?.MeasurementPoint?.Any() != true)
					return;
				var mp = 
					modelSet.MeasurementPoint
						.Where(e => e.Latitude.HasValue && e.Longitude.HasValue);
				if (mp.Any())
				{
					//Current center of map should be the center of all points
					var max_lat = Convert.ToDouble(mp.Max(e => e.Latitude.Value));
					var min_lat = Convert.ToDouble(mp.Min(e => e.Latitude.Value));
					var min_lon = Convert.ToDouble(mp.Min(e => e.Longitude.Value));
					var max_lon = Convert.ToDouble(mp.Max(e => e.Longitude.Value));

					// Midpoint of the bounding box: latitudes 50 to 52 and longitudes 10 to 14
					// give centre (51, 12).
					ViewModel.MapCenter = 
						new Location(min_lat + (max_lat - min_lat) / 2, 
							max_lon + (min_lon - max_lon) / 2);
				}
			}
		}
		public void Refresh()
		{
			// Unlike the property callback, this passes a null ModelsSet through to the view
			// model.
			SetDatabase(ModelsSet);
		}
		private void MapManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
		{
			// Reduce inertial deceleration to stop map panning immediately after releasing the mouse button. 
			e.TranslationBehavior.DesiredDeceleration = 0.1;
		}

		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var real_source = sender as MapItem;
			if (real_source == null)
			{
				return;
			}

			if (ViewModel?.AllowMapEdition != true)
				return;

			_realDragSource = real_source;


			Location location;
			Point p_down;
			// A drag starts only for a point or for a cluster with at least one child.
			var mp = real_source.DataContext as MapMeasurementPoint;
			if (mp == null)
			{
				var cd = real_source.DataContext as ClusterData;
				if (cd == null)
				{
					return;
				}

				if (cd.Children == null)
					return;

				if (!cd.Children.Any())
					return;

				location = cd.Location;
			}
			else
			{
				location = mp.Location;
			}
			p_down = e.GetPosition(Map);
			_startPoint = p_down;
			// Example: an item at (100, 80) and a press at (104, 90) give a shift of (-4, -10). An
			// unknown view position is taken as (0, 0).
			_shiftPoint = Map.GetViewPosition(location) ?? new Point(0, 0);
			_shiftPoint.X -= p_down.X;
			_shiftPoint.Y -= p_down.Y;

			_isDraggingStarted = true;


			Map.PreviewDragEnter += MapOnDragEnter;
			Map.PreviewDragOver += MapOnDragOver;
			Map.PreviewDragLeave += MapOnDragLeave;

			// DoDragDrop returns only when the drag ends, so the preview handlers are attached
			// just for this drag.
			DragDrop.DoDragDrop(_realDragSource, _realDragSource.DataContext, DragDropEffects.Move);

			Map.PreviewDragEnter -= MapOnDragEnter;
			Map.PreviewDragOver -= MapOnDragOver;
			Map.PreviewDragLeave -= MapOnDragLeave;

			e.Handled = true;
		}

		private void MapOnDragEnter(object sender, DragEventArgs e)
		{
			if (ViewModel?.AllowMapEdition != true)
				return;
			e.Effects = DragDropEffects.Move;
			e.Handled = true;
		}

		private void MapOnDragOver(object sender, DragEventArgs e)
		{
			if (ViewModel?.AllowMapEdition != true)
				return;
			e.Effects = DragDropEffects.Move;
			e.Handled = true;
		}

		private void MapOnDragLeave(object sender, DragEventArgs e)
		{
			if (ViewModel?.AllowMapEdition != true)
				return;
			e.Effects = DragDropEffects.None;
			e.Handled = true;
		}

		private void OnMapDrop(object sender, DragEventArgs e)
		{
			if (ViewModel?.AllowMapEdition != true)
				return;

			_dummyDragSource?.ReleaseMouseCapture();

			e.Handled = true;

			Point dropposition = e.GetPosition(Map);

			// A drop within one pixel of the press counts as no movement and lands on the item's
			// own position. With the shift above, a drop at (104.5, 90) becomes (100.5, 80).
			if ((Math.Abs(_startPoint.X - dropposition.X) <= 1d) && (Math.Abs(_startPoint.Y - dropposition.Y) <= 1d))
			{
				dropposition.X += _shiftPoint.X;	// Adjust drop position by initial difference between drag start and cluster position
				dropposition.Y += _shiftPoint.Y;
			}

			Location doplocation = Map.ViewToLocation(dropposition);
			// Cleared so a later drop is not shifted by a stale offset.
			_shiftPoint = default(Point);
			_startPoint = default(Point);

			var formats = e.Data?.GetFormats();

			// Only the first format offered decides what the drop means.
			if (formats?.Any() != true || !e.Data.GetDataPresent(formats[0]))
			{
				return;
			}

			if (formats[0] == typeof(AddressNodeViewModel).FullName)
			{
				var outerAn = e.Data.GetData(formats[0]) as AddressNodeViewModel;
				// The tree's main node (Unknown) and a locality cannot be placed on the map.
				if (outerAn != null && outerAn.Node.Type != Torroza.Models.Routes.AddressNodeTypes.Unknown &&
					outerAn.Node.Type != Torroza.Models.Routes.AddressNodeTypes.Locality)
				{
					ViewModel?.AddAddressNode(outerAn.Entity as AddressNode, 
						doplocation, true);
				}
			}

			if (formats[0] == typeof(MeasurementPointNodeViewModel).FullName)
			{

				var outerAn = e.Data.GetData(formats[0]) as MeasurementPointNodeViewModel;
				if (outerAn != null)
				{
					if (outerAn.Entity is MeasurementPoint mp)
					{
						ViewModel?.AddMeasurementPoint(mp, doplocation);
					}
					else if (outerAn.Entity is MeasurementPointNew)
					{
						// A MeasurementPointNew is refused with a notice, owned by the main window
						// when one exists.
						if (Application.Current.MainWindow == null)
						{
							MessageBox.Show(LanguageManager.Current.GetString("NotAllowedAfterEdit"), LanguageManager.Current.GetString("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
						}
						else
						{
							MessageBox.Show(Application.Current.MainWindow, LanguageManager.Current.GetString("NotAllowedAfterEdit"), LanguageManager.Current.GetString("Information"), MessageBoxButton.OK, MessageBoxImage.Information);
						}
						return;
					}
				}
			}

			// This flag is set only by a left press on a map item, so moving existing map items
			// needs a drag that started there.
			if (!_isDraggingStarted)
			{
				return;
			}

			_realDragSource?.ReleaseMouseCapture();
			_isDraggingStarted = false;

			if (_dummyDragSource != null)
			{
				_dummyDragSource.Close();
				_dummyDragSource.Hide();
				_dummyDragSource = null;
			}

			if (formats[0] == typeof(MapMeasurementPoint).FullName)
			{
				var mapMeasurementPoint = e.Data.GetData(formats[0]) as MapMeasurementPoint;
				if (mapMeasurementPoint != null)
				{
					// The point is taken out of the view model and its MeasurementPoint added back
					// at the drop location.
					ViewModel?.RemoveMeasurementPoint(mapMeasurementPoint, false);

					mapMeasurementPoint.Location = doplocation;

					ViewModel?.AddMeasurementPoint(mapMeasurementPoint.MeasurementPoint, doplocation);

					Map.UpdateLayout();
				}
			}

			if (formats[0] == typeof(ClusterData).FullName)
			{
				var clusterData = e.Data.GetData(formats[0]) as ClusterData;
				if (clusterData != null)
				{
					clusterData.Location = doplocation;
					// Copied to an array so the removal, relocation and re-adding below all work
					// on the same fixed set of points.
					MapMeasurementPoint[] mps = clusterData.Children.ToArray();

					ViewModel?.RemoveMeasurementPoints(mps);

					foreach (MapMeasurementPoint mp in mps)
					{
						mp.Location = doplocation;
					}

					ViewModel?.AddMeasurementPoints(mps.Select(mp => mp.MeasurementPoint), doplocation);

					Map.UpdateLayout();
				}
			}
		}
	}
}
