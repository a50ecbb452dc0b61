/*
 * A tree control built on the address-structure base with a checkable view model. Callers pass in
 * the available, selected and optional entries, then read back the checked measurement points, and
 * both calls forward to the view model.
 */
using System.Collections.Generic;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure
{
    public class CheckableAddressStructure : AddressStructureBase.AddressStructureBase
    {
        public CheckableAddressStructure() : base(new ViewModels.CheckableAddressStructureViewModel())
        {
            // In the designer the constructor stops here, so no item template is loaded.
            if (GalaSoft.MvvmLight.ViewModelBase.IsInDesignModeStatic) {
                return;
            }
            ItemTemplateSelector = GetITemplateSelector("/Torroza.Controls;component/AddressStructure/CheckableAddressStructure/Assets/NodeCheckedTemplate.xaml");
            ContextMenuSelector = null;
        }

        public void SetModels(IMeasurementPoint[] available, IMeasurementPoint[] selected, IAddressNode[] optional)
        {
            if (ViewModel is ViewModels.CheckableAddressStructureViewModel viewModel) {
                viewModel.SetModels(available, selected, optional);
            }
        }

        public IEnumerable<IMeasurementPoint> GetCheckdMeasurePoints()
        {
            // If ViewModel is not the checkable type, SetModels does nothing and this returns an
            // empty array.
            return !(ViewModel is ViewModels.CheckableAddressStructureViewModel viewModel) ? new IMeasurementPoint[0] : viewModel.GetCheckedMeasurementPoints();
        }
    }
}
