/*
 * Turns a measurement point into a one-item list of filter descriptors, matched by point name with
 * Like, when that point belongs on the panel passed as the converter parameter, and returns null
 * otherwise. List and map panels accept any point. Other panels accept only points whose measured
 * value matches them. Conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using AT.Models.Devices;
using Torroza.Assets.Settings;
using Torroza.Controls.Mvvm.Classes;
using Torroza.Models.Routes;

namespace Torroza.Converters
{
    class MeasurementPointToFilterDescriptorsConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measurementPoint = (IMeasurementPoint)value;
            // The parameter must be a PanelType or null, because any other type, such as a plain
            // string, throws InvalidCastException when unboxed.
            var panelType = (PanelType?)parameter;
            if (measurementPoint != null && panelType != null)
            {
                // The list is built once, before the checks, so every accepted case returns the
                // same descriptor.
                var descriptors = new List<FilterDescriptor> { new FilterDescriptor("MeasurementPointName", FilterOperator.Like, measurementPoint.Name, FilterType.String) };
                switch (panelType)
                {
                    case PanelType.PanelByList:
                    case PanelType.PanelByMap: 
                        return descriptors;
                }
                // A panel type with no matching case here also yields null. For example, a
                // Temperature point on PanelLevel takes the break and reaches the final return
                // null.
                switch (measurementPoint.MeasuredValue)
                {
                    case MeasuredValue.P1:
                    case MeasuredValue.PN1:
                        if (panelType == PanelType.PanelP1P2T1T2Flow)
                            return descriptors;
                        break;
                    case MeasuredValue.OverflowHeight:
                        if (panelType == PanelType.PanelOverflow) 
                            return descriptors;
                        break;
                    case MeasuredValue.Temperature:
                        if (panelType == PanelType.PanelTemperature)
                            return descriptors;
                        break;
                    case MeasuredValue.Level:
                        if (panelType == PanelType.PanelLevel)
                            return descriptors;
                        break;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
