/*
 * Carries an optional latitude and longitude for a place, with a label that is private.
 */
using System.Windows.Controls;

namespace Torroza.Models.Maps
{
	public class GeoLocation
	{
		private string Label { get; set; }

		public double? Latitude { get; set; }

		public double? Longitude { get; set; }

		public GeoLocation(string label)
		{
			Label = label;
		}
	}
}
