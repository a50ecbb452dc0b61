/*
 * Chooses the item template for the route list. The add-route entry is recognised by its type and
 * gets the add template, and every other item gets the route template. Both templates are read
 * from one resource dictionary when the selector is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Torroza.Controls.RoutesManager.TemplateSelectors;
using Torroza.Controls.RoutesManager.ViewModels;

namespace Torroza.Controls.RoutesManager.TemplateSelectors
{
    class RouteTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RouteSelectTemplate { get; set; }
        public DataTemplate RouteAddTemplate { get; set; }
   
        public RouteTemplateSelector()
        {
            // If a key is missing or its value is not a DataTemplate, the 'as' cast leaves that
            // property null.
            var resourceDict = new ResourceDictionary {Source= new System.Uri("/Torroza.Controls;component/RoutesManager/Assets/Template.xaml", System.UriKind.Relative)  };
            RouteSelectTemplate = resourceDict["RouteSelect"] as DataTemplate;
            RouteAddTemplate = resourceDict["RouteAdd"] as DataTemplate;
        }

        public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is NewRouteCommand)
            {
                return RouteAddTemplate;
            }
            return RouteSelectTemplate;
        }
    }
}
