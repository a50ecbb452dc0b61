/*
 * Turns an array of alarms into comma-separated letter codes, using letters that
 * AlarmsToDescriptionConverter recognizes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using static System.String;
using System.Windows.Data;
using Torroza.Database.Local.Views;

namespace Torroza.Controls.ReadsPanels.Converters
{
	class ReadToAlarmsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ViewAlarm[])
			{
				ViewAlarm[] alarms = value as ViewAlarm[];
				string temp = Empty;
				bool isd = false;
				foreach (var alarm in alarms)
				{
					// Named types repeat and keep array order: MaxFlow, other, MaxFlow, other
					// gives "W,I,W".
					switch (alarm.AlarmType)
					{
						case AT.Models.Events.Types.MaxFlow:
							temp += "W";
							break;
						case AT.Models.Events.Types.MinFlow:
							temp += "Z";
							break;
						case AT.Models.Events.Types.DeviceRemoved:
							temp += "M";
							break;
						case AT.Models.Events.Types.MagneticField:
							temp += "S";
							break;
						default:
							if (!isd)
							{
								temp += "I";
								isd = true;
							}
							break;
					}
				}
				// Each character becomes its own token, so an empty array gives an empty string.
				// Input that is not a ViewAlarm array gives null.
				return Join(",", new List<char>(temp.ToCharArray()));
			}
			return null;
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
