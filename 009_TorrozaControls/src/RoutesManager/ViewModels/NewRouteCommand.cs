/*
 * A route list entry that only carries the add-route command, so it can sit among real routes and
 * be told apart by its type.
 */
using GalaSoft.MvvmLight.Command;

namespace Torroza.Controls.RoutesManager.ViewModels
{
    public class NewRouteCommand : RouteViewModel
    {
        public RelayCommand AddRouteCommand { get; private set; }

        public NewRouteCommand(RelayCommand addRouteCommand)
        {
            AddRouteCommand = addRouteCommand;
        }
    }
}
