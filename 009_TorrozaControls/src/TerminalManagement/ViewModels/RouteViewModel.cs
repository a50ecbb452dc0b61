/*
 * Wraps one route for a check-box list: Selected raises its property change and SelectedChanged
 * only when the value really changes, and the error properties read the route through IErrors,
 * falling back to no errors when the route does not implement it. Dispose drops the handlers and
 * the route.
 */
using System.Collections.Generic;
using System.Linq;
using Torroza.Controls.Mvvm;
using Torroza.Models.Models.Errors;
using Torroza.Models.Routes;

namespace Torroza.Controls.TerminalManagement.ViewModels
{
    /// <summary>A route in the terminal-management lists: a check box over the route, with the route's own errors.</summary>
    public class RouteViewModel : ViewModelBase
    {
        bool _selected;

        public RouteViewModel(IRoute route)
        {
            Route = route;
        }

        public delegate void SelectedChangedHandler();

        public event SelectedChangedHandler SelectedChanged;

        public IRoute Route { get; private set; }
        public string Name => Route?.Name;

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                _selected = value;
                RaisePropertyChanged();
                SelectedChanged?.Invoke();
            }
        }

        /// <summary>Set when the user agrees to take the device types the terminal found.</summary>
        public bool UpdateInconcitences { get; set; }

        public bool HasErrors => (Route as IErrors)?.HasErrors ?? false;
        public IEnumerable<IError> Errors => (Route as IErrors)?.Errors ?? Enumerable.Empty<IError>();
        public bool HasDeviceInconsistences => (Route as IErrors)?.HasDeviceInconsistences ?? false;
        /// <summary>
        /// Gives null, not an empty sequence, when the route does not implement IErrors.
        /// </summary>
        public IEnumerable<IDeviceInconsistency> DeviceInconsistences => (Route as IErrors)?.DeviceInconsistences;

        public override string ToString() => Name;

        protected override void Dispose(bool disposing)
        {
            // After this, Name returns null and the error properties fall back to their defaults.
            SelectedChanged = null;
            Route = null;
            base.Dispose(disposing);
        }
    }
}
