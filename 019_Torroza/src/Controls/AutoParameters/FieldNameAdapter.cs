using System.Collections.Generic;
using Torroza.Assets.Settings;

namespace Torroza.Controls.AutoParameters
{
	/// <summary>
	/// A reads grid's field name and the key its column title (and an export template) names it by are the same, but
	/// for these: the heat meter grid's MeasurementKind and EnergyUnit are the keys HeatMeterReadTypeName and Unit, the
	/// gas meter grid's Energy is EnergyWithUnit (the columns 024's template export writes from those fields).
	/// </summary>
	public static class FieldNameAdapter
	{
		private static readonly Dictionary<PanelType, Dictionary<string, string>> Keys = new Dictionary<PanelType, Dictionary<string, string>>
		{
			{ PanelType.HeatmeterPanel, new Dictionary<string, string> { { "MeasurementKind", "HeatMeterReadTypeName" }, { "EnergyUnit", "Unit" } } },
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
