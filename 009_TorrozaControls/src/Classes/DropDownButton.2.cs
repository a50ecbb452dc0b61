/*
 * A toggle button that, when clicked, opens its assigned context menu below itself and looks
 * checked while that menu is open. The constructor binds IsChecked to DropDown.IsOpen, so closing
 * the menu by any means also unchecks the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Torroza.Controls.Classes
{
    public class DropDownButton : ToggleButton
    {
        public DropDownButton()
        {
            // The application's resource dictionary becomes this button's own resources.
            this.Resources = Application.Current.Resources;

            // The binding path goes through this button's DropDown property, so it follows any
            // menu that is assigned later.
            var b = new Binding("DropDown.IsOpen");
            b.Source = this;
            this.SetBinding(DropDownButton.IsCheckedProperty, b);
        }

        public ContextMenu DropDown
        {
            get { return (ContextMenu)GetValue(DropDownProperty); }
            set { SetValue(DropDownProperty, value); }
        }

        public static readonly DependencyProperty DropDownProperty =
            DependencyProperty.Register("DropDown", typeof(ContextMenu), typeof(DropDownButton), new UIPropertyMetadata(null));

        /// <summary>
        /// There is no base call, so a click neither toggles IsChecked by itself nor raises the
        /// Click event. Opening the menu checks the button through the binding.
        /// </summary>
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
