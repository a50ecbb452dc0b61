/*
 * Picks the WPF data template for each tree item. Templates are loaded once from a resource
 * dictionary at a relative URI. Address node view models are then matched on their node type, and
 * measurement point view models get a single template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.AddressStructure.AddressStructureBase.ViewModels;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.Template
{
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

        public NodeTemplateSelector(string xamlTemplateUriString)
        {
            // Each template is looked up by a fixed key, and a resource that is not a DataTemplate
            // leaves its property null; UnAllocatedTemplate is not set here.
            ResourceDictionary templates = new ResourceDictionary() { Source = new Uri(xamlTemplateUriString, UriKind.Relative) };

            CityNodeTemplate = templates["CityTemplate"] as DataTemplate;
            StreetNodeTemplate = templates["StreetTemplate"] as DataTemplate;
            BuildingNodeTemplate = templates["BuildingTemplate"] as DataTemplate;
            StairacaseNodeTemplate = templates["StaircaseTemplate"] as DataTemplate;
            LocalNodeTemplate = templates["LocalTemplate"] as DataTemplate;
            GroupNodeTemplate = templates["GroupNodeTemplate"] as DataTemplate;
            MeasurementPointTemplate = templates["MeasurementPoint"] as DataTemplate;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is AddressNodeViewModelBase)
            {
                // E.g. a node of type Building gets BuildingTemplate; any type not listed, City
                // included, falls back to GroupNodeTemplate.
                switch ((item as AddressNodeViewModelBase).Node.Type)
                {
                    case AddressNodeTypes.Street:
                        return StreetNodeTemplate;
                    case AddressNodeTypes.Building:
                        return BuildingNodeTemplate;
                    case AddressNodeTypes.Staircase:
                        return StairacaseNodeTemplate;
                    case AddressNodeTypes.Local:
                        return LocalNodeTemplate;
                    case AddressNodeTypes.Group:
                        return GroupNodeTemplate;

                    default:
                        return GroupNodeTemplate;
                }
            }

            if (item is MeasurementPointNodeViewModelBase)
            {
                return MeasurementPointTemplate;
            }

            // Any other item type throws, so every object in the bound tree must be one of the two
            // view model kinds.
            throw new NotImplementedException();
        }
    }
}
