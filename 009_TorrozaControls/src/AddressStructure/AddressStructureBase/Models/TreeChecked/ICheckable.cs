/*
 * Contracts for tree nodes that have a nullable checked state and a count of checked measurement
 * points, and for a whole tree that reports that count and yields the checked points.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeChecked
{
    public interface ICheckable
    {
        bool? IsChecked { get; set; }
        int CheckedMeasurePointsCount { get; }
        void RefreshCheckedCount();
        void RefreshSoftCheckedCount();
        void SetSofyChecked(bool? isChecked);
    }

    public interface ICheckableTreeStructure
    {
        int CheckedMeasurePointsCount { get; }
        IEnumerable<IMeasurementPoint> GetCheckedMeasurementPoints();
    }
}
