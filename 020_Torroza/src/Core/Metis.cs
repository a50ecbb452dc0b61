/*
 * Holds the address and login of a Metis service, and a dialog that edits them. The form builds
 * five labelled text boxes from its constructor arguments. As it loads, it tries a TCP connection
 * to the initial address and records the outcome. On OK it turns the boxes back into a
 * MetisServiceData, which the caller reads after the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Torroza.Core.Metis2Integration
{
    /// <summary>Where and as whom the Metis service is reached.</summary>
    public class MetisServiceData
    {
        public IPEndPoint Address { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ClientId { get; set; }
    }

    /// <summary>Edits the Metis service settings; OK with an address that does not parse is refused.</summary>
    public class MetisServiceSettingsEditForm : Form
    {
        /// <summary>
        /// The boxes are, in order, IP, port, user name, password and client ID; Ok reads them back
        /// by these same indices.
        /// </summary>
        private readonly TextBox[] _boxes = new TextBox[5];

        public MetisServiceData MetisServiceData { get; private set; }

        /// <summary>Whether connecting to the service at the initial address and port failed as the form opened; null: the form has not tried to connect.</summary>
        public bool? ConnectingOnInitialSettingsFailed { get; private set; }

        public MetisServiceSettingsEditForm(IPAddress ip, int port, string userName, string password, string clientId)
        {
            Text = Languages.Language.GetString(837);
            ClientSize = new Size(240, 180);
            // A null ip shows as an empty box, since Convert.ToString of a null object gives an
            // empty string.
            var values = new[] { Convert.ToString(ip), port.ToString(), userName, password, clientId };
            var names = new[] { "IP", "Port", Languages.Language.GetString(283), Languages.Language.GetString(832), "Client ID" };
            for (int i = 0; i < _boxes.Length; i++)
            {
                // Rows step 26 pixels down, so the fifth row sits at 106 and ends at 128, just
                // above the buttons at 134.
                Controls.Add(new Label { Text = names[i], Location = new Point(2, 2 + i * 26), Size = new Size(76, 22) });
                Controls.Add(_boxes[i] = new TextBox { Text = values[i], Location = new Point(80, 2 + i * 26), Size = new Size(156, 22) });
            }
            _boxes[3].PasswordChar = '*';
            var ok = new Button { Text = "OK", Location = new Point(2, 134), Size = new Size(116, 26) };
            ok.Click += (s, e) => Ok();
            var cancel = new Button { Text = Languages.Language.GetString(512), Location = new Point(120, 134), Size = new Size(116, 26), DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            CancelButton = cancel;
            // The connection is made synchronously while loading, so an unreachable address holds
            // the form until the attempt gives up. Any exception counts as a failure, including
            // the one a null ip causes.
            Load += (s, e) =>
            {
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(ip, port);
                    ConnectingOnInitialSettingsFailed = false;
                }
                catch (Exception)
                {
                    ConnectingOnInitialSettingsFailed = true;
                }
            };
        }

        private void Ok()
        {
            IPAddress address;
            int port;
            // Refuses an address that does not parse, and a port that is not a number or lies
            // outside 0 to 65535. For example, 70000 shows the message and leaves the dialog open
            // with MetisServiceData unchanged.
            if (!IPAddress.TryParse(_boxes[0].Text, out address) || !int.TryParse(_boxes[1].Text, out port) || port < IPEndPoint.MinPort || port > IPEndPoint.MaxPort)
            {
                MessageBox.Show(Languages.Language.GetString(3));
                return;
            }
            MetisServiceData = new MetisServiceData { Address = new IPEndPoint(address, port), UserName = _boxes[2].Text, Password = _boxes[3].Text, ClientId = _boxes[4].Text };
            // Setting DialogResult closes a modal dialog, so MetisServiceData has to be set before
            // it.
            DialogResult = DialogResult.OK;
        }
    }
}
