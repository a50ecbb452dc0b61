/*
 * Supplies the map view as a new MainMapControl on every call.
 */
using Torroza.Models.Maps;

namespace Torroza.Maps
{
    public class MapService : IMapService
    {
        public System.Windows.Controls.UserControl GetMapControl(Models.Maps.GeoLocation location)
        {
            return new MainMapControl();
        }
    }
}
