/*
 * Marks a panel button as selected when the parameter's panel equals the selected panel in value
 * or is the group that panel belongs to. Null on either side gives false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Assets.Settings;

namespace Torroza.Converters
{
    internal class SelectedPanelToIsSelectedConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var selectedPanel = (PanelType?)value;
            var current = (PanelType?)parameter;
            if (selectedPanel != null && current != null)
            {
                if (current == selectedPanel)
                    return true; 

                // For example, a selected PanelLevel gives true for parameter PanelTf, and
                // PanelByMap gives true for PanelList.
                switch (selectedPanel)
                {
                    case PanelType.PanelTemperature: return current == PanelType.PanelTf;
                    case PanelType.PanelLevel: return current == PanelType.PanelTf;
                    case PanelType.PanelByMap: return current == PanelType.PanelList;
                    case PanelType.PanelByList: return current == PanelType.PanelList;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
