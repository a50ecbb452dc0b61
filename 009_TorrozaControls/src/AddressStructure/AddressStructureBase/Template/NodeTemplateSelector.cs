using System;
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Template
{
    /// <summary>
    /// Template selector base on node type.
    /// </summary>
    public class NodeTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GroupNodeTemplate { get; set; }

        public DataTemplate LocalNodeTemplate { get; set; }

        public DataTemplate StairacaseNodeTemplate { get; set; }

        public DataTemplate BuildingNodeTemplate { get; set; }

        public DataTemplate StreetNodeTemplate { get; set; }

        public DataTemplate CityNodeTemplate { get; set; }

        public DataTemplate UnAllocatedTemplate { get; set; }

        public DataTemplate MeasurementPointTemplate { get; set; }

        /// <summary>
        /// Loads the templates from a XAML resource dictionary at a relative URI. If a key is
        /// missing or its entry is not a DataTemplate, the matching property is left null and no
        /// error is raised here.
        /// </summary>
        public NodeTemplateSelector(string xamlTemplateUriString)
        {
            var resourceDictionary = new ResourceDictionary()
            {
                Source = new Uri(xamlTemplateUriString, UriKind.Relative)
            };

            CityNodeTemplate = resourceDictionary["CityTemplate"] as DataTemplate;
            StreetNodeTemplate = resourceDictionary["StreetTemplate"] as DataTemplate;
            BuildingNodeTemplate = resourceDictionary["BuildingTemplate"] as DataTemplate;
            StairacaseNodeTemplate = resourceDictionary["StaircaseTemplate"] as DataTemplate;
            LocalNodeTemplate = resourceDictionary["LocalTemplate"] as DataTemplate;
            GroupNodeTemplate = resourceDictionary["GroupNodeTemplate"] as DataTemplate;
            MeasurementPointTemplate = resourceDictionary["MeasurementPoint"] as DataTemplate;
        }

        /// <summary>
        /// Select template for tree node.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Address nodes get their template from Node.Type. Measurement points get one fixed
            // template.
            if (item is AddressNodeViewModelBase)
            {
                switch ((item as AddressNodeViewModelBase).Node.Type)
                {
                    case Torroza.Models.Routes.AddressNodeTypes.Street: return StreetNodeTemplate;
                    case Torroza.Models.Routes.AddressNodeTypes.Building: return BuildingNodeTemplate;
                    case Torroza.Models.Routes.AddressNodeTypes.Staircase: return StairacaseNodeTemplate;
                    case Torroza.Models.Routes.AddressNodeTypes.Local: return LocalNodeTemplate;
                    case Torroza.Models.Routes.AddressNodeTypes.Group: return GroupNodeTemplate;
                    // Any node type not listed above falls back to the group template.
                    default: return GroupNodeTemplate;
                }
            }

            if (item is MeasurementPointNodeViewModelBase)
            {
                return MeasurementPointTemplate;
            }

            // Every item bound through this selector must be an address node or a measurement
            // point view model. Any other item throws.
            throw new NotSupportedException();
        }
    }
}
