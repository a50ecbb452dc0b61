using System;
using System.Globalization;
using System.Windows.Data;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;

namespace Torroza.Controls.AddressStructure.AddressStructureBase
{
    /// <summary>How many measurement points a tree node holds: all those below an address node, one for a point.</summary>
    public class AllNodesMeasurePointsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => value is AddressNodeViewModelBase node ? node.MeasurePointsCount : value is MeasurementPointNodeViewModelBase ? 1 : (object)null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
