using System;
using System.Windows;
using System.Windows.Controls;

namespace Torroza.Controls.TerminalManagement.Template
{
    /// <seealso cref="System.Windows.Controls.DataTemplateSelector" />
    public class RoutesToAddTemplate : DataTemplateSelector
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="RoutesToAddTemplate" /> class.
        /// </summary>
        public RoutesToAddTemplate()
        {
            // A relative pack URI into the Torroza.Controls assembly. The dictionary is loaded
            // again for every selector instance.
            ResourceDictionary dictionary = new ResourceDictionary
            {
                Source =
                    new Uri(
                        "/Torroza.Controls;component/TerminalManagement/Assets/Template.xaml",
                        UriKind.Relative)
            };
            
            // A missing key, or a resource that is not a DataTemplate, leaves the property null.
            RouteToAddTemplate=dictionary["RouteToAddTemplate"] as DataTemplate;
            AddAllTemplate=dictionary["AddAllRouteTemplate"] as DataTemplate;

        }
   

        /// <summary>
        ///     Gets or sets the route to add template.
        /// </summary>
        /// <value>
        ///     The route to add template.
        /// </value>
        public DataTemplate RouteToAddTemplate { get; set; }
  
        /// <summary>
        ///     Gets or sets the add all template.
        /// </summary>
        /// <value>
        ///     The add all template.
        /// </value>
        public DataTemplate AddAllTemplate { get; set; }

        /// <summary>
        ///     Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
          // The same template is returned for every item and container, whatever the item's type.
          return RouteToAddTemplate;
        }
    }
}
