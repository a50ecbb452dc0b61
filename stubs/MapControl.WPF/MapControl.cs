// Stand-in for the XAML map control library (not served), the members the maps part uses, built on WPF's own
// controls: a Web Mercator map panel (Center, ZoomLevel, mouse-wheel zoom) placing its children at their
// MapPanel.Location, map items, and the tile loader's settings and file cache (no tiles are drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MapControl
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationCollection : List<Location>
    {
    }

    public class MapPanel : Panel
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.RegisterAttached("Location", typeof(Location), typeof(MapPanel),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static Location GetLocation(UIElement element) => (Location)element.GetValue(LocationProperty);
        public static void SetLocation(UIElement element, Location value) => element.SetValue(LocationProperty, value);

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren) child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width, double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var map = this as Map ?? this.FindAncestor<Map>();
            foreach (UIElement child in InternalChildren)
            {
                var location = GetLocation(child) ?? (child is ContentPresenter p && p.Content is UIElement c ? GetLocation(c) : null);
                var point = location != null ? map?.GetViewPosition(location) : null;
                var size = child.DesiredSize;
                child.Arrange(point.HasValue ? new Rect(point.Value.X - size.Width / 2, point.Value.Y - size.Height / 2, size.Width, size.Height) : new Rect(finalSize));
            }
            return finalSize;
        }
    }

    public class Map : MapPanel
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Location), typeof(Map),
            new FrameworkPropertyMetadata(new Location(), FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(Map),
            new FrameworkPropertyMetadata(12d, FrameworkPropertyMetadataOptions.AffectsArrange));

        public Map()
        {
            Background = Brushes.Transparent;
            ClipToBounds = true;
        }

        public Location Center { get => (Location)GetValue(CenterProperty); set => SetValue(CenterProperty, value); }
        public double ZoomLevel { get => (double)GetValue(ZoomLevelProperty); set => SetValue(ZoomLevelProperty, value); }

        private double WorldSize => 256 * Math.Pow(2, ZoomLevel);

        private Point ToWorld(Location l)
        {
            var lat = Math.Max(-85.0511, Math.Min(85.0511, l.Latitude)) * Math.PI / 180;
            return new Point((l.Longitude + 180) / 360 * WorldSize, (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * WorldSize);
        }

        public Point? GetViewPosition(Location location)
        {
            if (location == null) return null;
            var p = ToWorld(location);
            var c = ToWorld(Center ?? new Location());
            return new Point(p.X - c.X + ActualWidth / 2, p.Y - c.Y + ActualHeight / 2);
        }

        public Location ViewToLocation(Point point)
        {
            var c = ToWorld(Center ?? new Location());
            double x = point.X - ActualWidth / 2 + c.X, y = point.Y - ActualHeight / 2 + c.Y;
            var n = Math.PI - 2 * Math.PI * y / WorldSize;
            return new Location(180 / Math.PI * Math.Atan(Math.Sinh(n)), x / WorldSize * 360 - 180);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Each wheel step, whatever its size, moves one zoom level, clamped to 1 through 20,
            // and Center stays put; the library's map zooms around the mouse position instead.
            ZoomLevel = Math.Max(1, Math.Min(20, ZoomLevel + Math.Sign(e.Delta)));
            e.Handled = true;
        }
    }

    public class MapItem : ListBoxItem
    {
    }

    public class MapItemsControl : ListBox
    {
        public MapItemsControl()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(MapPanel)));
        }

        protected override DependencyObject GetContainerForItemOverride() => new MapItem();
        protected override bool IsItemItsOwnContainerOverride(object item) => item is MapItem;
    }

    public static class ImageLoader
    {
        public static HttpClient HttpClient { get; set; } = new HttpClient();
    }

    public static class TileImageLoader
    {
        public static string DefaultCacheFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MapControl", "TileCache");
        public static object Cache { get; set; }
    }

    internal static class TreeHelper
    {
        public static T FindAncestor<T>(this DependencyObject d) where T : DependencyObject
        {
            while ((d = VisualTreeHelper.GetParent(d)) != null) if (d is T t) return t;
            return null;
        }
    }
}

namespace MapControl.Caching
{
    /// <summary>Tile images kept as files in a folder.</summary>
    public class ImageFileCache
    {
        private readonly string _folder;

        public ImageFileCache(string folder)
        {
            _folder = folder;
        }

        /// <summary>Deletes cached files that have expired (older than 30 days).</summary>
        public Task Clean() => Task.Run(() =>
        {
            if (!Directory.Exists(_folder)) return;
            foreach (var file in Directory.EnumerateFiles(_folder, "*", SearchOption.AllDirectories).Where(f => File.GetLastWriteTime(f) < DateTime.Now.AddDays(-30)))
                File.Delete(file);
        });
    }
}
