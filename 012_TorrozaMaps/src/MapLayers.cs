namespace Torroza.Maps
{
    /// <summary>The map's layers, held by the map view model for the map control.</summary>
    public class MapLayers
    {
    }
}
