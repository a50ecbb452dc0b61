/*
 * Reads devices by listening for wireless M-Bus frames through the converter, either for a whole
 * route or for one device. Listen subscribes to the converter's frames and decodes each frame that
 * comes from a wanted device still under the read limit. It pumps the UI until every such device
 * has answered or the time runs out. Then it unsubscribes, stops the converter and saves the reads
 * and the devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AT.Communication.Protocols.BT1.Commands.Answers;
using Torroza.Core.Languages;
using Torroza.Core.Managers;
using Torroza.Forms;
using Torroza.Terminals.WindowsMobile.Database;
using Route = Torroza.Terminals.WindowsMobile.Database.Models.Route;
using Device = Torroza.Terminals.WindowsMobile.Database.Models.Device;

namespace Torroza.Forms
{
    public partial class ModuleForm
    {
        /// <summary>Listens through the converter for the given time; each frame of a route device wanted that holds fewer reads than the settings' most per device is stored as its read.</summary>
        protected void Listen(Database database, Route route, Func<Device, bool> wanted, TimeSpan time)
        {
            var converter = ConverterManager.Current.Converter;
            // Without a converter nothing is read, and the status line is left as it was.
            if (converter == null)
                return;
            var read = new HashSet<Device>();
            // The check runs again on every frame, so a device that reaches the limit during
            // listening stops taking frames.
            Func<Device, bool> open = d => wanted(d) && ReadsOf(database, d.DataRow) < SettingsManager.Current.MaxReadsPerDevice;
            // The target count is fixed at the start. For a route of 10 devices with 3 already at
            // the limit, listening ends after 7 distinct devices have been read, or at the
            // timeout.
            var devices = route.AllDevices.Count(open);
            AT.Communication.Protocols.BT1.Commands.Answers.WmbusFrameReceivedEventHandler received = frame =>
            {
                var device = route.Find(frame.CommandData as PsionCmdListienWmbus);
                if (device == null || !open(device))
                    return;
                device.WmbusDevice.Decode(((PsionCmdListienWmbus)frame.CommandData).WmbusFrame);
                device.ReadRequestCompleted(null);
                read.Add(device);
            };
            Cursor.Current = Cursors.WaitCursor;
            converter.FrameReceived += received;
            converter.StartListeningWmbus();
            // The loop runs on the UI thread, so DoEvents keeps the screen responsive while
            // waiting.
            for (var end = DateTime.Now + time; DateTime.Now < end && read.Count < devices; )
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // Unsubscribing before BreakAll keeps late frames from being decoded after the wait
            // has ended.
            converter.FrameReceived -= received;
            converter.BreakAll();
            database.SaveReads();
            database.SaveDevice();
            Cursor.Current = Cursors.Default;
            Status.Text = string.Format(Language.GetString(1113), read.Count);
        }
    }
}

namespace Torroza.Routes.Forms
{
    public partial class RoutesManagementForm
    {
        partial void ReadRoute()
        {
            var route = new Route(SelectedRoute);
            Listen(_database, route, d => true, TimeSpan.FromSeconds(30));
            ShowRoutes();
        }
    }
}

namespace Torroza.ServiceMode
{
    public partial class DeviceSelectionForm
    {
        partial void ReadDevice()
        {
            var selected = SelectedDevice;
            var route = new Route(selected.RouteRow);
            Listen(_database, route, d => d.DataRow == selected, TimeSpan.FromSeconds(30));
            // Redraws only the chosen row, with its new read count.
            List.Items[List.SelectedIndex] = Describe(_database, selected);
        }
    }
}
