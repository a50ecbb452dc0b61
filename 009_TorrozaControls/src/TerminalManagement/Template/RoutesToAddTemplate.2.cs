/*
 * Template selector that loads two DataTemplates from a compiled resource dictionary when it is
 * constructed. SelectTemplate returns RouteToAddTemplate for any item and container.
 */
namespace Torroza.Controls.TerminalManagement.Template
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public class RoutesToAddTemplate : DataTemplateSelector
    {
        public DataTemplate RouteToAddTemplate { get; set; }

        public DataTemplate AddAllTemplate { get; set; }

        public RoutesToAddTemplate()
        {
            // Relative pack URI to a XAML resource in a referenced assembly; the dictionary is
            // loaded again for each new selector instance.
            var resourceDictionary = new ResourceDictionary { Source = new Uri("/Inkasent.Controls;component/TerminalManagement/Assets/Template.xaml", UriKind.Relative) };
            // The indexer returns null for a missing key, and "as" gives null for a non-template
            // value, so either case leaves the property null.
            this.RouteToAddTemplate = resourceDictionary["RouteToAddTemplate"] as DataTemplate;
            this.AddAllTemplate = resourceDictionary["AddAllRouteTemplate"] as DataTemplate;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return this.RouteToAddTemplate;
        }
    }
}
