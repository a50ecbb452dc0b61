/*
 * Shows the address tree with a check box on each node and exposes its view model's checked state.
 * The constructor hands the base class a checkable view model, and the two public methods forward
 * to it whenever that view model is of that type.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using Torroza.Controls.AddressStructure.CheckableAddressStructure.ViewModels; 
using Torroza.Controls.AddressStructure.AddressStructureBase;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.CheckableAddressStructure
{
    public class CheckableAddressStructure : AddressStructureBase.AddressStructureBase
    {
        public CheckableAddressStructure()
            : base(new CheckableAddressStructureViewModel())
        {
            // In the designer the constructor stops here, so no template resource is loaded.
            if (ViewModelBase.IsInDesignModeStatic)
                return;

            // Replaces the base item template with one from a packed XAML resource that renders
            // checkable nodes.
            ItemTemplateSelector = GetITemplateSelector("/Inkasent.Controls;component/AddressStructure/CheckableAddressStructure/Assets/NodeCheckedTemplate.xaml");
            // With no selector, nodes get no context menu.
            ContextMenuSelector = null;
        }

        public void SetModels(IMeasurementPoint[] available, IMeasurementPoint[] selected, IAddressNode[] optional)
        {
            // If the view model is of another type, the call silently does nothing.
            if (ViewModel is CheckableAddressStructureViewModel)
                ((CheckableAddressStructureViewModel)ViewModel).SetModels(available, selected, optional);
        }

        public IEnumerable<IMeasurementPoint> GetCheckdMeasurePoints()
        {
            // Returns an empty array rather than null for other view model types, so callers can
            // enumerate the result directly.
            return ViewModel is CheckableAddressStructureViewModel ? ((CheckableAddressStructureViewModel)ViewModel).GetCheckedMeasurementPoints() : new IMeasurementPoint[] { };
        }

    }
}
