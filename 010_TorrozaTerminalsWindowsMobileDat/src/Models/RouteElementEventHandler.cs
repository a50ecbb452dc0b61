/*
 * Delegate type for handlers of events raised by a route object.
 */
namespace Torroza.Terminals.WindowsMobile.Database.Models
{
    public delegate void RouteElementEventHandler(RouteObject sender);
}
