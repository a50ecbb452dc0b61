/*
 * Settings window for the serial converter: port and converter type, device status, AFC offset
 * read and write, AES key, data logging, Metis integration and the per-device read limit. A port
 * or type change is stored in SettingsManager and passed to SetConverter, which disables the form
 * and rebuilds the converter on the thread pool; ConverterSetCompleted then re-enables the form on
 * the UI thread and shows whether a converter is available. Device buttons subscribe
 * Converter_TransactionCompleted, set IsBusy and send one command; that handler unsubscribes
 * itself, clears IsBusy and reports the answer by command code. _isLoaded keeps handlers from
 * acting on values set during OnLoad, and OnClosing saves settings and detaches both converter
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AT.Communication.Devices;
using AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02;
using AT.Communication.Protocols.BT1;
using AT.Communication.Protocols.BT1.Commands;
using AT.Communication.Protocols.BT1.Commands.Answers;
using Apt.Utils;
using Torroza.Core.Devices;
using Torroza.Core.Languages;
using Torroza.Core.Managers;
using Torroza.Core.Metis2Integration;
using Torroza.Core.Permissions;
using Torroza.Core.Users;

namespace Torroza.Forms
{
    public sealed partial class Settings : Form
    {
        #region Private members

        /// <summary>
        /// Read from ConverterManager on every access, so after SetConverter it returns whatever
        /// device the manager now holds.
        /// </summary>
        private AT.Communication.Devices.Wmbus.Converters.AT_Wmbus_02.Device _converter { get { return ConverterManager.Current.Converter; } }
        private string PortName
        {
            get
            {
                // An empty string, not null, is returned when nothing is selected, so status
                // messages and the saved setting always get a string.
                if (portNamesComboBox.SelectedItem == null)
                    return String.Empty;
                else
                    return portNamesComboBox.SelectedItem.ToString();
            }
        }
       
        
        /// <summary>
        /// Stays false until OnLoad has filled the controls, so the selection handlers ignore the
        /// changes made by that setup.
        /// </summary>
        private bool _isLoaded;

        private bool _isBusy;

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            // Disables both the form and the tab control and switches the wait cursor; the device
            // button handlers set this before sending a command, and
            // Converter_TransactionCompleted clears it.
            set
            {
                _isBusy = value;
                if (_isBusy)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    this.Enabled = false;
                    tabControl1.Enabled = false;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    this.Enabled = true;
                    tabControl1.Enabled = true;
                }
            }
        }

        private SettingsManager SettingsManager { get { return SettingsManager.Current; } }

        #endregion

        #region Contructor

        /// <summary>
        /// Subscribes to ConverterSetCompleted here, so the form reacts to converter changes from
        /// its creation until OnClosing unsubscribes.
        /// </summary>
        public Settings()
        {
            //
            // For the Windows Forms designer
            //
            InitializeComponent();

            //event 
            ConverterManager.Current.ConverterSetCompleted += ConverterSetCompleted;

            label_WybierzPort.Text = Language.GetString(279);
            checkBox_ZapiszLogi.Text = Language.GetString(280);
            button_ZapiszKlucz.Text = Language.GetString(286);
            tabPage_Common.Text = Language.GetString(348);

            // Runs before the captions are set; captions set later on a removed tab page simply go
            // unseen.
            UpdateTabPages();

            // A default key text is set, then the LostFocus handler reformats it and the
            // TextChanged handler sets the save button and colour, because neither event is raised
            // by this assignment.
            textBox_KluczAES.Text = "12345678901234567890123456789012";
            textBox_KluczAES_LostFocus(null, null);
            textBox_KluczAES_TextChanged(null, null);

            Text = Language.GetString(261);

            tabPage_Workabout.Text = Language.GetString(1098);
            button_WorkaboutCheckRegisters.Text = Language.GetString(301);
            label1.Text = Language.GetString(841);

            tabPage_Aes.Text = Language.GetString(1099);

            tabPage_Afc.Text = Language.GetString(269);

            tabPage_Alarms.Text = Language.GetString(838);
            tabPage_Common.Text = Language.GetString(348);

            label4.Text = Language.GetString(836);
            label5.Text = Language.GetString(835);
            checkBox_MetisIntegration.Text = Language.GetString(766);
            button_MetisIntegrationSettings.Text = Language.GetString(837);

            label3.Text = Language.GetString(1101);
            button_ZapiszKlucz.Text = Language.GetString(286);

            label2.Text = Language.GetString(269);
            button_ZapiszAfc.Text = Language.GetString(320);
            button_OdczytAfc.Text = Language.GetString(319);
            btn_DevInfo.Text = Language.GetString(1100);

            menuClose.Text = Language.GetString(512);
        }

        /// <summary>
        /// Usuwanie zakladek zalezne od uprawnien
        /// </summary>
        private void UpdateTabPages()
        {
            // Each tab is removed only when AccessProvider denies its permission; the Common and
            // Alarms tabs are never removed here.
            if (!AccessProvider.Current.GetVisibility(PermissionTypes.Workabout))
                tabControl1.TabPages.RemoveAt(tabControl1.TabPages.IndexOf(tabPage_Workabout));

            if (!AccessProvider.Current.GetVisibility(PermissionTypes.Aes))
                tabControl1.TabPages.RemoveAt(tabControl1.TabPages.IndexOf(tabPage_Aes));

            if (!AccessProvider.Current.GetVisibility(PermissionTypes.AFC))
                tabControl1.TabPages.RemoveAt(tabControl1.TabPages.IndexOf(tabPage_Afc));

            // Reset to the first tab, since removals can shift the page order.
            tabControl1.SelectedIndex = 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Port names are sorted before binding so the list has a stable order, and the saved
            // port is then selected from it.
            var portNames = new List<string>(SerialPort.GetPortNames()); 
            portNames.Sort();
            portNamesComboBox.DataSource = portNames;
            portNamesComboBox.SelectedItem = Core.Managers.SettingsManager.Current.PortName;
            // Attached only after the saved port is selected, so that initial selection does not
            // reconnect the converter.
            portNamesComboBox.SelectedIndexChanged += portNamesComboBox_SelectedIndexChanged;

            // The comboBoxConverterType handler is attached in the designer, so this assignment
            // fires it; the _isLoaded guard makes it return early.
            comboBoxConverterType.SelectedIndex = SettingsManager.ConverterType;

            checkBox_ZapiszLogi.Checked = !LogManager.Current.DataLoger.IsSuspended;
            checkBox_MetisIntegration.Checked = Core.Managers.SettingsManager.Current.MetisServiceOn;
            // Called directly because CheckStateChanged is not raised when the assigned value
            // equals the current one, and the settings button still needs its enabled state.
            checkBox_MetisIntegration_CheckStateChanged(null, null);
            // Refreshes the buttons and the port icon from the current converter state; the null
            // argument is never read.
            ConverterSetCompleted(null);

            // Clamps the stored limit to the control minimum, for example a stored 0 is shown as
            // 1; this assignment fires ValueChanged, which saves the value again.
            numericMaxCountRead.Value = numericMaxCountRead.Minimum > SettingsManager.Current.MaxReadsPerDevice ? numericMaxCountRead.Minimum : SettingsManager.Current.MaxReadsPerDevice;

            _isLoaded = true;

            // Only this user type gets the full signed 16-bit AFC range, -32768 to 32767; others
            // keep the limits from the form resources.
            if (User.Current.LoggedUser == UserTypes.Serwisant)
            {
                numericUpDown_Afc.Maximum = 32767;
                numericUpDown_Afc.Minimum = -32768;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Alarms and settings are saved on pool threads so closing does not wait on the save.
            ThreadPool.QueueUserWorkItem((args) =>
            {
                alarmsPickerControl1.SaveCheckedAlarms();
            }
             );

            ThreadPool.QueueUserWorkItem((args) =>
            {
                SettingsManager.Current.Save();
            }
            );

            // Both handlers are detached so the converter manager stops calling into a closed
            // form.
            ConverterManager.Current.ConverterSetCompleted -= ConverterSetCompleted;

            if (_converter != null)
                _converter.TransactionCompleted -= Converter_TransactionCompleted;


            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Control events

        private void portNamesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isLoaded)
                return;

            // The port is stored before SetConverter, which relies on the manager reading the new
            // setting.
            SettingsManager.PortName = PortName;
            SetConverter();
        }

        private void SetConverter()
        {
            // Nothing is rebuilt when no port is selected, and the form stays enabled.
            if (portNamesComboBox.SelectedIndex < 0)
                return;

            IsBusy = true;
            
            // The rebuild runs off the UI thread; on success this method does not re-enable the
            // form, that is left to ConverterSetCompleted.
            ThreadPool.QueueUserWorkItem((args) =>
            {
                try
                {
                    ConverterManager.Current.SetConverter();
                }
                catch (Exception exception)
                {
                    LogManager.Current.ErrorLoger.Write(exception);
                    // On failure the completion handler is called here so the form is re-enabled
                    // and shows the converter as unavailable.
                    ConverterSetCompleted(ConverterManager.Current);
                }
            }
            );
        }

        /// <summary>
        /// Queues the action on the UI thread with BeginInvoke and returns at once.
        /// </summary>
        private void Invoke(Action action)
        {
            this.BeginInvoke(new MethodInvoker(action));
        }

        /// <summary>
        /// Can be called from any thread; the argument is unused and the state is always read from
        /// ConverterManager.Current.
        /// </summary>
        private void ConverterSetCompleted(ConverterManager manager)
        {
            Invoke(new Action
            (
                () =>
                {
                    this.Focus();
                    this.Activate();
                    // Enables the form directly rather than through IsBusy, so _isBusy keeps
                    // whatever value it had.
                    this.Enabled = true;
                    tabControl1.Enabled = true;
                    Cursor.Current = Cursors.Default;


                    // One flag drives all four device buttons and the status icon and text.
                    var converterAvaible = ConverterManager.Current.IsConverterAvaible;
                    btn_DevInfo.Enabled = converterAvaible;
                    button_OdczytAfc.Enabled = converterAvaible;
                    button_ZapiszAfc.Enabled = converterAvaible;
                    button_ZapiszKlucz.Enabled = converterAvaible;


                    if (converterAvaible)
                    {
                        pictureBox_SerialPortInfo.Image = global::Torroza.Properties.Resources.Verify;
                        statusBar.Text = String.Format(Language.GetString(366), PortName);
                    }
                    else
                    {
                        pictureBox_SerialPortInfo.Image = global::Torroza.Properties.Resources.Error2;
                        statusBar.Text = String.Format(Language.GetString(367), PortName);
                    }
                }

                
            ));
        }

        /// <summary>
        /// Unsubscribes first, so each command gets exactly one result handler, matching the
        /// remove-then-add done by the button handlers.
        /// </summary>
        private void Converter_TransactionCompleted(TransactionCompletedArgs transaction)
        {
            if (_converter != null)
                _converter.TransactionCompleted -= Converter_TransactionCompleted;

            // The argument is a MethodInvoker, which does not convert to Action, so this resolves
            // to the Control.Invoke overload and the raising thread waits until the UI update
            // finishes.
            Invoke(
                new MethodInvoker(() =>{
                    this.Focus();
                    this.Activate();
                    IsBusy = false;
                    statusBar.Text = "";

                    if (transaction.CompletedSuccesful)
                    {
                        // A successful transaction with no answer data just ends with the form
                        // re-enabled and an empty status bar.
                        if (transaction.Response == null || transaction.Response.CommandData == null)
                            return;

                        var answer = transaction.Response.CommandData;
                        // Command codes without a case leave the status bar empty.
                        switch (answer.Code)
                        {
                            case CommandCode.PsionCmdStatus:
                                var readStatusAnswer = answer as PsionCmdStatus;
                                if (readStatusAnswer != null)
                                {
                                    string message = String.Format(Language.GetString(162), readStatusAnswer.Hw) + "\r\n";
                                    message += String.Format(Language.GetString(161), readStatusAnswer.Sw) + "\r\n";
                                    message += String.Format(Language.GetString(90), readStatusAnswer.Voltage.ToString("F1")) + "\r\n";
                                    message += String.Format(Language.GetString(132), readStatusAnswer.Temp.ToString("F1"));
                                    MessageBox.Show(message, Language.GetString(78));
                                }
                                break;

                            case CommandCode.PsionCmdGetAfcOffset:
                                var readAfcAnswer = answer as PsionCmdGetAfcOffset;
                                if (readAfcAnswer != null)
                                {
                                    // The device offset is rounded to zero decimals before it goes
                                    // into the whole-number AFC control.
                                    var afc = MathExtensions.Round(readAfcAnswer.Afc, 0);
                                    numericUpDown_Afc.Value = afc;
                                    statusBar.Text = Language.GetString(1032);
                                }
                                break;
                            case CommandCode.PsionCmdSetAesKey:
                                statusBar.Text= Language.GetString(1031);
                                break;
                            case CommandCode.PsionCmdSetAfcOffset:
                                statusBar.Text = Language.GetString(1030);
                                break;

                        }
                    }
                    else
                    {
                        MessageBox.Show(Language.GetString(4), Language.GetString(3));
                    }
                })
        );
        }




        /// <summary>
        /// Makes the status bar visible as well, since a hidden bar would not show the text.
        /// </summary>
        private void StatusBarMessage(string message)
        {
            this.statusBar.Visible = true;
            this.statusBar.Text = message;
        }

        /// <summary>
        /// Unlike the AFC and AES buttons, no message is shown when there is no converter.
        /// </summary>
        private void btn_DevInfo_Click(object sender, EventArgs e)
        {
            if (_converter != null)
            {
                // Removing before adding keeps a single subscription even after repeated clicks.
                _converter.TransactionCompleted -= Converter_TransactionCompleted;
                _converter.TransactionCompleted += Converter_TransactionCompleted;

                IsBusy = true;
                StatusBarMessage(Language.GetString(113));
                _converter.ReadStatus();
            }
        }

        private void button_OdczytAfc_Click(object sender, EventArgs e)
        {
            if (_converter != null)
            {
                IsBusy = true;
                _converter.TransactionCompleted -= Converter_TransactionCompleted;
                _converter.TransactionCompleted += Converter_TransactionCompleted;
                // The command goes to the converter that ConverterManager holds at the moment of
                // the click.
                Core.Managers.ConverterManager.Current.Converter.GetAfcOffset();
                StatusBarMessage("Trwa odczyt afc...");
            }
            else
                StatusBarMessage("Konwerter nie podłączony!");
        }

        private void button_ZapiszAfc_Click(object sender, EventArgs e)
        {
            if (_converter != null)
            {
                IsBusy = true;
                _converter.TransactionCompleted -= Converter_TransactionCompleted;
                _converter.TransactionCompleted += Converter_TransactionCompleted;
                // The value sent is within the control's current range, which OnLoad may have
                // widened.
                _converter.SetAfcOffset(numericUpDown_Afc.Value);
                StatusBarMessage("Trwa zapis afc...");
            }
            else
                StatusBarMessage("Konwerter nie podłączony!");
        }

        private void button_ZapiszKlucz_Click(object sender, EventArgs e)
        {
            if (_converter != null)
            {
                IsBusy = true;
                _converter.TransactionCompleted -= Converter_TransactionCompleted;
                _converter.TransactionCompleted += Converter_TransactionCompleted;
                // The save button is enabled only while GetAes returns non-null, so this call gets
                // a 16-byte key.
                _converter.SetAesKey(GetAes(textBox_KluczAES.Text));
                StatusBarMessage("Trwa zapisywanie klucza AES...");
            }
            else
                StatusBarMessage("Konwerter nie podłączony!");
        }

        // walidacja klucza AES
        private void textBox_KluczAES_TextChanged(object sender, EventArgs e)
        {
            // Runs on each edit, so the save button and the colour always follow the current text.
            var key = GetAes(textBox_KluczAES.Text);
            if (key == null)
            {
                button_ZapiszKlucz.Enabled = false;
                textBox_KluczAES.BackColor = Color.Salmon;
            }
            else
            {
                button_ZapiszKlucz.Enabled = true;
                textBox_KluczAES.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Parses up to 32 hex digits into 16 bytes, high nibble first; spaces and dashes are
        /// removed and case is ignored. For "0A-1B", i=0 '0' gives byte 0 high nibble 0, i=1 'A'
        /// gives low nibble 10, so byte 0 is 0x0A; '1' and 'B' make byte 1 0x1B, and bytes 2 to 15
        /// stay 0. An odd count leaves the last low nibble 0; more than 32 digits or any non-hex
        /// character returns null.
        /// </summary>
        private static byte[] GetAes(string str)
        {
            var result = new Byte[16];
            var hexDigits = str.Replace(" ", "").Replace("-", "").ToUpper();
            if (hexDigits.Length > 32)
                return null;

            for (int i = 0; i < hexDigits.Length; i++)
            {
                Byte b = (Byte)hexDigits[i];

                // Character codes '0'..'9' (48..57) map to 0..9 and 'A'..'F' (65..70) to 10..15.
                if ((b >= 48) && (b <= 57))
                    b = (Byte)(b - 48);
                else if ((b >= 65) && (b <= 70))
                    b = (Byte)(b - 55);
                else
                    return null;

                int resultIdx = i / 2;
                if (i % 2 == 0)
                    result[resultIdx] |= (Byte)(b << 4);
                else
                    result[resultIdx] |= b;
            }
            return result;
        }

        // formatowanie klucza AES
        private void textBox_KluczAES_LostFocus(object sender, EventArgs e)
        {
            // BitConverter.ToString writes all 16 bytes as dash-separated uppercase pairs, and
            // GetAes strips the dashes, so the formatted text parses back to the same key.
            var key = GetAes(textBox_KluczAES.Text);
            if (key != null)
                textBox_KluczAES.Text = BitConverter.ToString(key);
        }

        private void checkBox_ZapiszLogi_CheckStateChanged(object sender, EventArgs e)
        {
            // The checkbox shows the opposite of the logger's suspended flag.
            LogManager.Current.DataLoger.IsSuspended = !checkBox_ZapiszLogi.Checked;
        }

        private void button_WorkaboutCheckRegisters_Click(object sender, EventArgs e)
        {
            Torroza.Controls.Devices.WorkAboutPro.CheckRegisters();
        }

        /// <summary>
        /// Runs on a click that leaves the box checked: the settings dialog opens, and cancelling
        /// it unchecks the box again.
        /// </summary>
        private void checkBox_MetisIntegration_Click(object sender, EventArgs e)
        {
            if (checkBox_MetisIntegration.Checked)
                SetMetisIntegrationSettings(true);
        }

        /// <summary>
        /// The flag is stored at once and the settings button works only while the box is checked.
        /// </summary>
        private void checkBox_MetisIntegration_CheckStateChanged(object sender, EventArgs e)
        {
            Core.Managers.SettingsManager.Current.MetisServiceOn = checkBox_MetisIntegration.Checked;
            button_MetisIntegrationSettings.Enabled = checkBox_MetisIntegration.Checked;
        }

        private void button_MetisIntegrationSettings_Click(object sender, EventArgs e)
        {
            SetMetisIntegrationSettings(false);
        }

        /// <summary>
        /// The dialog starts with the saved values, and all five fields are saved only for OK with
        /// data and an address. When opened from the settings button, a cancel unchecks the box
        /// only when ConnectingOnInitialSettingsFailed has the value true.
        /// </summary>
        private void SetMetisIntegrationSettings(bool setIntegraionOffOnCancel)
        {
            var s = Core.Managers.SettingsManager.Current;
            var form = new MetisServiceSettingsEditForm(s.MetisServiceIp,s.MetisServicePort, s.MetisServiceUserName, s.MetisServicePassword, s.MetisServiceClientId );
            if ((form.ShowDialog() == DialogResult.OK) && (form.MetisServiceData != null) && (form.MetisServiceData.Address != null))
            {
                var data = form.MetisServiceData;
                s.MetisServiceClientId = data.ClientId;
                s.MetisServiceIp  = data.Address.Address; 
                s.MetisServicePassword = data.Password;
                s.MetisServicePort  = data.Address.Port; 
                s.MetisServiceUserName  =  data.UserName;
                s.Save();
            }
            else
            {
                if (setIntegraionOffOnCancel)
                    checkBox_MetisIntegration.Checked = false;
                else if ((form.ConnectingOnInitialSettingsFailed.GetValueOrDefault(false) )&& (form.ConnectingOnInitialSettingsFailed.HasValue))
                    checkBox_MetisIntegration.Checked = false;
            }
        }

        /// <summary>
        /// Like the port handler: the type index is saved, then the converter is rebuilt.
        /// </summary>
        private void comboBoxConverterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_isLoaded)
                return;
            
            SettingsManager.ConverterType = comboBoxConverterType.SelectedIndex;
            SetConverter();
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // The cast to byte is lossless because the control range is 1 to 255; each change is
            // saved at once.
            SetMaxCountRead((byte)numericMaxCountRead.Value);
        }
            private void SetMaxCountRead(byte value)
        {
            var s = Core.Managers.SettingsManager.Current;
            s.MaxReadsPerDevice = value;
            s.Save();
        }
        #endregion

        /// <summary>
        /// Shows a fixed information message.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Language.GetString(1087), Language.GetString(62));
        }

        /// <summary>
        /// Closing this way runs OnClosing and its saves.
        /// </summary>
        private void menuClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        
    }
}
