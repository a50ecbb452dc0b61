/*
 * Looks up a tree node's context menu in a XAML resource dictionary, which is loaded once from a
 * relative URI. It tries a key built from the node's runtime type name, then a default key, and
 * gives the menu it finds the owner's data context.
 */
using System;
using System.Windows;
using Torroza.Controls.AddressStructure.AddressStructureBase.Models.TreeBase;

namespace Torroza.Controls.AddressStructure.AddressStructureBase.ContextMenu
{
    public interface IContextMenuSelector
    {
        System.Windows.Controls.ContextMenu GetContextMenu(FrameworkElement owner, TreeNodeBase node);
    }

    /// <summary>Picks a node's context menu from a resource dictionary by the node's view-model type name (name + "ContextMenu").</summary>
    public class AddressStructureContextMenuSelector : IContextMenuSelector
    {
        readonly ResourceDictionary _dictionary;

        public AddressStructureContextMenuSelector(string dictionaryUri)
        {
            _dictionary = new ResourceDictionary { Source = new Uri(dictionaryUri, UriKind.Relative) };
        }

        public System.Windows.Controls.ContextMenu GetContextMenu(FrameworkElement owner, TreeNodeBase node)
        {
            // For a node whose type is named X, the key tried first is "XContextMenu". A null node
            // or a missing key falls through to "DefaultContextMenu". If that is missing too, or
            // the entry is not a ContextMenu, the result is null.
            var menu = (node != null && _dictionary.Contains(node.GetType().Name + "ContextMenu") ? _dictionary[node.GetType().Name + "ContextMenu"] : null)
                ?? (_dictionary.Contains("DefaultContextMenu") ? _dictionary["DefaultContextMenu"] : null);
            if (menu is System.Windows.Controls.ContextMenu contextMenu) { contextMenu.DataContext = owner.DataContext; return contextMenu; }
            return null;
        }
    }
}
