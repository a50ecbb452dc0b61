using Torroza.Terminals.Remote.Im4Models.Interfaces;

namespace Torroza.Terminals.Remote.Im4Models.Entities
{
    /// <summary>
    /// The gps coordinate.
    /// </summary>
    public class GpsCoordinate : IGpsCoordinate
    {
        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsCoordinate"/> class.
        /// </summary>
        public GpsCoordinate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpsCoordinate"/> class.
        /// </summary>
        /// <param name="latitude">
        /// The latitude.
        /// </param>
        /// <param name="longitude">
        /// The longitude.
        /// </param>
        public GpsCoordinate(double latitude, double longitude)
        {
            // Values are stored as given. Any double, including NaN or one outside the usual
            // degree range, is accepted.
            this.Latitude = latitude;
            this.Longitude = longitude;
        }
    }
}
