/*
 * A read-only pair of latitude and longitude values held as double.
 */
namespace Torroza.Terminals.Remote.Im4Models.Interfaces
{
    public interface IGpsCoordinate
    {
        double Latitude { get; }

        double Longitude { get; }
    }
}
