/*
 * A toggle button that opens its DropDown context menu directly below itself when clicked.
 * IsChecked is bound to the menu's IsOpen, so the button shows as pressed while the menu is open
 * and releases when the menu closes. OnClick is overridden without calling the base, so the toggle
 * never flips on its own, and a click does nothing when no menu is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Torroza.Controls.Classes
{
    public class DropDownButton : ToggleButton
    {
        public static readonly DependencyProperty DropDownProperty = DependencyProperty.Register("DropDown", typeof(ContextMenu), typeof(DropDownButton), new UIPropertyMetadata(null));
        public ContextMenu DropDown
        {
            get => (ContextMenu)GetValue(DropDownProperty);
            set => SetValue(DropDownProperty, value);
        }

        public DropDownButton()
        {
            Resources = Application.Current.Resources;
            Binding binding = new Binding("DropDown.IsOpen");
            binding.Source = this;
            SetBinding(IsCheckedProperty, binding);
        }

        protected override void OnClick()
        {
            if (DropDown != null)
            {
                DropDown.PlacementTarget = this;
                DropDown.Placement = PlacementMode.Bottom;
                DropDown.IsOpen = true;
            }
        }
    }

}
