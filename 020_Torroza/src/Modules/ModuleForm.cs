/*
 * A base screen for the module forms. It lays out the choice list, the detail list, the status
 * label and a menu holding close and one action. It calls the overridable OnSelected when the list
 * selection changes and OnAction when the action is clicked. Its static helpers load the handheld
 * database and count and describe devices and their reads by filtering its tables.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Torroza.Core.Languages;
using Torroza.Core.Managers;
using Torroza.Terminals.WindowsMobile.Database;

namespace Torroza.Forms
{
    /// <summary>A module screen: a list to choose from, a second list for what the choice holds, a status line and a menu.</summary>
    public partial class ModuleForm : Form
    {
        /// <summary>
        /// The controls are stacked on a 240 by 312 client area: the list from 2 to 142, the
        /// details from 146 to 266, and the status from 270 to 310.
        /// </summary>
        protected readonly ListBox List = new ListBox { Location = new Point(2, 2), Size = new Size(236, 140) };
        protected readonly ListBox Details = new ListBox { Location = new Point(2, 146), Size = new Size(236, 120) };
        protected readonly Label Status = new Label { Location = new Point(2, 270), Size = new Size(236, 40) };
        protected readonly MenuItem Action = new MenuItem();

        public ModuleForm(string title, string action)
        {
            Text = title;
            ClientSize = new Size(240, 312);
            Controls.Add(List);
            Controls.Add(Details);
            Controls.Add(Status);
            Action.Text = action;
            Action.Click += (s, e) => OnAction();
            var close = new MenuItem(Language.GetString(512), (s, e) => Close());
            Menu = new MainMenu(new[] { close, Action });
            List.SelectedIndexChanged += (s, e) => OnSelected();
        }

        protected virtual void OnSelected() { }

        protected virtual void OnAction() { }

        /// <summary>The handheld database, loaded whole.</summary>
        protected static Database OpenDatabase()
        {
            // The database is opened with the version of the running assembly.
            var database = new Database(FileManager.Current.DatabaseFilePath, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            database.Load();
            return database;
        }

        protected static DataSet.DeviceRow[] DevicesOf(Database database, int routeId)
        {
            // Filters with a DataTable expression, for example "Route_Id = 7" for route 7.
            return database.DataSet.Device.Select("Route_Id = " + routeId).Cast<DataSet.DeviceRow>().ToArray();
        }

        protected static int ReadsOf(Database database, DataSet.DeviceRow device)
        {
            // Counts every read row of the device, whatever its date.
            return database.DataSet.Read.Select("Device_Id = " + device["Id"]).Length;
        }

        protected static string Describe(Database database, DataSet.DeviceRow device)
        {
            // The device type number is shown as its name in the Types enum.
            return string.Format("{0} {1} ({2}) {3}", (AT.Models.Devices.Types)(int)device["DeviceType"], device.SerialNumber, device.RadioNumber, string.Format(Language.GetString(1113), ReadsOf(database, device)));
        }
    }
}
