using System.Collections.Generic;
using Torroza.Assets.Settings;

namespace Torroza.Controls.AutoParameters
{
	/// <summary>
	/// A reads grid's field name and the key its column title (and an export template) names it by are the same, but
	/// for this: the gas meter grid's Energy is EnergyWithUnit (a column the Torroza.Files.Export template export writes from that field).
	/// </summary>
	public static class FieldNameAdapter
	{
		private static readonly Dictionary<PanelType, Dictionary<string, string>> Keys = new Dictionary<PanelType, Dictionary<string, string>>
		{
			{ PanelType.GasmeterPanel, new Dictionary<string, string> { { "Energy", "EnergyWithUnit" } } },
		};

		/// <summary>
		/// The column key of a grid field of the panel.
		/// </summary>
		public static string MapReverse(string fieldName, PanelType panelType)
		{
			return Keys.TryGetValue(panelType, out var keys) && fieldName != null && keys.TryGetValue(fieldName, out var key) ? key : fieldName;
		}
	}
}
