/*
 * Holds a route's name and building list, and forwards navigation, refresh and delete commands to
 * the RouteContent view attached through ContentControl. Every forwarding method does nothing
 * while ContentControl is null, so commands issued before a view is attached are silently ignored.
 */
using System.Collections.Generic;
using Torroza.Controls.Mvvm;
using Torroza.Controls.RoutesManager.Views;
using Torroza.Models.Routes;

namespace Torroza.Controls.RoutesManager.ViewModels
{
    public class RouteViewModel : ViewModelBase, IRoute
    {
        private string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Plain auto-property: replacing the collection raises no change notification.
        /// </summary>
        public ICollection<IRouteAddressNode> Buildings { get; set; }

        /// <summary>
        /// The view that RouteManagerControl puts in its content area when this route is selected
        /// in the combo box.
        /// </summary>
        public RouteContent ContentControl { get; set; }

        /// <summary>
        /// "Previous" maps to the view's MoveUp, and "Next" below maps to MoveDown.
        /// </summary>
        public void OnMovePreviousCommandExecuted()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.MoveUp();
            }
        }

        public void OnMoveFirstCommandExecuted()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.MoveToFirst();
            }
        }

        public void OnMoveLastCommandExecuted()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.MoveToLast();
            }
        }

        public void OnMoveNextCommandExecuted()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.MoveDown();
            }
        }

        public void OnRefreshView()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.RefreshStructure();
            }
        }

        public void OnDeleteBuildingCommandExecuted()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.DeleteSelectedBuilding();
            }
        }

        /// <summary>
        /// Same call as OnRefreshView, but internal; RouteManagerControl.OnRouteAdd uses it to
        /// refresh a route that already has an entry with the same name.
        /// </summary>
        internal void RefreshStructure()
        {
            if (this.ContentControl != null)
            {
                this.ContentControl.RefreshStructure();
            }
        }
    }
}
