/*
 * Supplies a WPF user control that shows a map for a location.
 */
using System.Windows.Controls;

namespace Torroza.Models.Maps
{
	public interface IMapService
	{
	    UserControl GetMapControl(GeoLocation location);
	}
}
