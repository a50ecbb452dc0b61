/*
 * Three module screens built on ModuleForm. The routes screen lists each route with its device and
 * read counts, shows a route's devices when it is selected, and reads the route on action. The
 * service screen lists every device and reads the chosen one. The installation screen lists device
 * types and returns the chosen one as a dialog result. The first two load the handheld database
 * when built and dispose it when closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torroza.Core.Languages;
using Torroza.Core.Managers;
using Torroza.Forms;
using Torroza.Terminals.WindowsMobile.Database;

namespace Torroza.Routes.Forms
{
    /// <summary>Routes of the handheld database with their devices and read counts; reads a route's devices through the converter.</summary>
    public partial class RoutesManagementForm : ModuleForm
    {
        private readonly Database _database;

        public RoutesManagementForm() : base(Language.GetString(1110), Language.GetString(1112))
        {
            _database = OpenDatabase();
            ShowRoutes();
            // Converter availability is checked only once, when the screen opens.
            Action.Enabled = ConverterManager.Current.IsConverterAvaible;
        }

        /// <summary>
        /// List rows are added in Route table order, so a list index is also a row index.
        /// </summary>
        protected DataSet.RouteRow SelectedRoute { get { return List.SelectedIndex < 0 ? null : _database.DataSet.Route[List.SelectedIndex]; } }

        private void ShowRoutes()
        {
            int selected = List.SelectedIndex;
            List.Items.Clear();
            foreach (DataSet.RouteRow route in _database.DataSet.Route)
            {
                var devices = DevicesOf(_database, (int)route["Id"]);
                List.Items.Add(string.Format("{0}: {1} {2}, {3}", route["Name"], devices.Length, Language.GetString(1111), string.Format(Language.GetString(1113), devices.Sum(d => ReadsOf(_database, d)))));
            }
            // Keeps the selection across a rebuild, clamped to the new length. With 3 routes left,
            // an old index of 4 becomes 2, and no selection stays none. Setting the index raises
            // the selection event, so the details are refreshed as well.
            List.SelectedIndex = Math.Min(selected, List.Items.Count - 1);
        }

        protected override void OnSelected()
        {
            Details.Items.Clear();
            if (SelectedRoute != null)
                foreach (var device in DevicesOf(_database, (int)SelectedRoute["Id"]))
                    Details.Items.Add(Describe(_database, device));
        }

        protected override void OnAction()
        {
            if (SelectedRoute != null)
                ReadRoute();
        }

        partial void ReadRoute();

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The database is disposed only after the base close handling has run.
            _database.Dispose();
        }
    }
}

namespace Torroza.ServiceMode
{
    /// <summary>Service mode: choose a device of the handheld database and read it through the converter.</summary>
    public partial class DeviceSelectionForm : ModuleForm
    {
        private readonly Database _database;
        private readonly List<DataSet.DeviceRow> _devices;

        public DeviceSelectionForm() : base(Language.GetString(262), Language.GetString(1114))
        {
            _database = OpenDatabase();
            // A snapshot of the device rows, in the same order as the list rows. SelectedDevice
            // relies on the two staying matched index for index.
            _devices = _database.DataSet.Device.Cast<DataSet.DeviceRow>().ToList();
            foreach (var device in _devices)
                List.Items.Add(Describe(_database, device));
        }

        public DataSet.DeviceRow SelectedDevice { get { return List.SelectedIndex < 0 ? null : _devices[List.SelectedIndex]; } }

        protected override void OnAction()
        {
            // The action is not disabled when there is no converter. In that case Listen returns
            // at once and only the row is redrawn.
            if (SelectedDevice != null)
                ReadDevice();
        }

        partial void ReadDevice();

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _database.Dispose();
        }
    }
}

namespace Torroza.InstallationMode
{
    /// <summary>Installer mode: choose the profile (device type) of the device to install.</summary>
    public class DeviceProfilSelectionForm : ModuleForm
    {
        /// <summary>
        /// Every device type except Unknown, in enum order, which is also the order of the list
        /// rows.
        /// </summary>
        private readonly List<AT.Models.Devices.Types> _profiles = Enum.GetValues(typeof(AT.Models.Devices.Types)).Cast<AT.Models.Devices.Types>().Where(t => t != AT.Models.Devices.Types.Unknown).ToList();

        public DeviceProfilSelectionForm() : base(Language.GetString(263), Language.GetString(1115))
        {
            foreach (var profile in _profiles)
                List.Items.Add(profile);
        }

        public AT.Models.Devices.Types? SelectedProfile { get; private set; }

        protected override void OnSelected()
        {
            Details.Items.Clear();
            // With no selection, SelectedItem is null and the name part comes out empty.
            Details.Items.Add(string.Format("{0}: {1}", Language.GetString(1116), List.SelectedItem));
        }

        protected override void OnAction()
        {
            if (List.SelectedIndex < 0)
                return;
            // SelectedProfile stays null until the action runs with a row selected. Setting
            // DialogResult then closes the dialog.
            SelectedProfile = _profiles[List.SelectedIndex];
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
