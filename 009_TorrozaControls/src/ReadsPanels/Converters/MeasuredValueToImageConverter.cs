/*
 * Chooses a cold- or hot-water meter icon by comparing the bound text with localized strings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Torroza.Assets;
using Torroza.Assets.Languages;

namespace Torroza.Controls.ReadsPanels.Converters
{
	class MeasuredValueToImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is string)
			{
				string val = value as string;
				if (!string.IsNullOrWhiteSpace(val))
				{
					var anImage = new BitmapImage();
					anImage.BeginInit();
					// The input must match the text of the language now active. Any other text, or
					// a non-string, empty or whitespace value, gives null and no image.
					if (val == LanguageManager.Current.GetString("ColdWater"))
					{
						// The relative pack URI points into the Torroza.Assets assembly.
						anImage.UriSource = new Uri("/Torroza.Assets;component/Graphics/TreeStructure/Wodomierz_zimny.png", UriKind.Relative);
					}
					else if (val == LanguageManager.Current.GetString("HotWater"))
					{
						anImage.UriSource = new Uri("/Torroza.Assets;component/Graphics/TreeStructure/Wodomierz_cieply.png", UriKind.Relative);
					}
					else return null;
					anImage.EndInit();
					return anImage;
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
