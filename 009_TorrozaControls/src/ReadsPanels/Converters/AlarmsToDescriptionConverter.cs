using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Torroza.Assets.Languages;
using AT.Models.Events;

namespace Torroza.Controls.ReadsPanels.Converters
{
	/// <summary>
	/// Turns a code list such as "s. w" into one line per code: "W - …" then "S - …". Output order
	/// is always W, Z, M, S, I, WS, whatever the input order. Duplicates collapse, and '.' works as
	/// a separator like ','.
	/// </summary>
	class AlarmsToDescriptionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string)
			{
				string alarms = value as string;
				bool isf = true;
				string res = string.Empty;
				// Null, whitespace or a non-string value gives null. Unknown codes are skipped, so
				// the result can be an empty string.
				if (!string.IsNullOrWhiteSpace(alarms))
				{
					alarms = alarms.Replace('.', ',');
					var arr = alarms.Split(new[] { ',' }).Select(s => s.Trim().ToUpper()).ToArray();
					if (arr.Any(a => a == "W"))
					{
						res += "W - " + LanguageManager.Current.GetString(AT.Models.Events.Types.FlowUpperLimit);
						isf = false;
					}
					if (arr.Any(a => a == "Z"))
					{
						// Placeholder {0} is unused. {2} adds a line break before every entry
						// except the first.
						res += string.Format("{2}Z - {1}", res, LanguageManager.Current.GetString(AT.Models.Events.Types.FlowLowerLimit), isf ? string.Empty : "\r\n");
						isf = false;
					}
					if (arr.Any(a => a == "M"))
					{
						res += string.Format("{2}M - {1}", res, LanguageManager.Current.GetString(AT.Models.Events.Types.Mechanical), isf ? string.Empty : "\r\n");
						isf = false;
					}
					if (arr.Any(a => a == "S"))
					{
						res += string.Format("{2}S - {1}", res, LanguageManager.Current.GetString(AT.Models.Events.Types.Sabotage), isf ? string.Empty : "\r\n");
						isf = false;
					}
					if (arr.Any(a => a == "I"))
					{
						res += string.Format("{2}I - {1}", res, LanguageManager.Current.GetString("OtherAlarm"), isf ? string.Empty : "\r\n");
						isf = false;
					}
					if (arr.Any(a => a == "WS"))
					{
						// WS is checked last, so the first-entry flag needs no update here.
						res += string.Format("{2}WS - {1}", res, LanguageManager.Current.GetString("StandingWaterMeters"), isf ? string.Empty : "\r\n");
					}
					return res;
				}
			}
			return null;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
