/*
 * Estimates how many wM-Bus and configuration frames a device sends in a month, and how many bytes
 * the wM-Bus frames carry. The constructor fills the designer-built controls and turns the
 * resource strings in the two power lists into items holding integer dBm values. It then builds
 * the frame-layer checkboxes and sets the localized captions. RozmiarRamkiWmbus sums the checked
 * layers. It reruns on every checkbox change, its result is shown read-only, and the Oblicz menu
 * item uses it to report the frame counts and byte total in one message box.
 */
namespace Torroza.Forms
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Torroza.Core.Managers;
    using Torroza.Core.Languages;
    using Torroza.ServiceMode;
    using Torroza.Controls;

    /// <summary>
    /// Kalkulator baterii
    /// </summary>
    public class BatteryLifeCalculator : System.Windows.Forms.Form
    {
        #region Pola i właściwości

        private IContainer components;
        private MainMenu mainMenu1;
        private MenuItem mi_Exit;

        private Label label_mocCfg;
        private ComboBox cbx_MocRamkiCfg;

        private Label label_OkresRamkiCfg;
        private ComboBox cbx_MocWmbus;
        private Label label_MocWmbus;
        private Label label_OkresRamkiWmbus;
        private Label label_KonfiguracjaWmbus;
        private Label label_LiczbaDniPracy;
        private Label label_GodzinPracy;
        private NumericUpDown nud_OkresRamkiWmbus;
        private NumericUpDown nud_LiczbaDniPracyWMiesiącu;
        private NumericUpDown nud_OkresRamkiCfg;
        private NumericUpDown nud_LiczbaGodzinPracy;
        /// <summary>
        /// Each checkbox holds a byte count in its Tag. A negative Tag marks the encrypted part,
        /// and its magnitude is that part's byte count before AES padding.
        /// </summary>
        private CheckBoxPanel checkBoxPanel_KonfiguracjaWmbus;
        private MenuItem menuItem_Oblicz;
        private Label label_TypUrządzenia;
        private ComboBox cbx_TypUrządzenia;
        private TextBox tbx_LiczbaBajtów;

        /// <summary>
        /// Pobiera wartość określającą z jaką mocą urządzenia wysyłają ramki konfiguracyjne
        /// </summary>
        public int MocCfg
        {
            get
            {
                // Throws if nothing is selected or the item is not a ComboBoxItem.
                // PobierzUrządzenia replaces every entry with a ComboBoxItem and selects one, so
                // it must run before this is read.
                return (int)((cbx_MocRamkiCfg.SelectedItem as ComboBoxItem).Value);
            }
        }

        /// <summary>
        /// Pobiera wartość określającą z jaką mocą urządzenia wysyłają ramki WMBus
        /// </summary>
        public int MocWmbus
        {
            get
            {
                return (int)((cbx_MocWmbus.SelectedItem as ComboBoxItem).Value);
            }
        }

        #endregion Pola i właściwości

        #region Metody

        /// <summary>
        /// Konstruktor <see cref="BatteryLifeCalculator"/>
        /// </summary>
        public BatteryLifeCalculator()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, because it reads the power strings the designer
            // loaded into the combo boxes.
            this.PobierzUrządzenia();

            // The handler ignores its arguments, so nulls are passed to build the layer checkboxes
            // and the first byte count straight away.
            cbx_TypUrządzenia_SelectedIndexChanged(null, null);

            //Języki
            this.Text = Language.GetString(264);//Kalkulator baterii
            label_TypUrządzenia.Text = Language.GetString(288);//Typ urządzenia
            label_mocCfg.Text = string.Format("{0} [{1}]", Language.GetString(289), Language.GetString(67));//Moc ramki konfiguracyjnej [dBm]
            label_OkresRamkiCfg.Text = string.Format("{0} [{1}]", Language.GetString(584), Language.GetString(73));//Okres nadawania ramek konfiguracyjnych w [s]
            label_MocWmbus.Text = string.Format("{0} [{1}]", Language.GetString(291), Language.GetString(67));//Moc urządzenia wysyłającego ramki WMBus [dBm]
            label_OkresRamkiWmbus.Text = string.Format("{0} [{1}]", Language.GetString(586), Language.GetString(73));//Okres nadawania ramek WMBus w [s]
            label_LiczbaDniPracy.Text = Language.GetString(293);//Liczba dni pracy w miesiącu
            label_GodzinPracy.Text = Language.GetString(294);//Liczba godzin pracy na dobę
            label_KonfiguracjaWmbus.Text = Language.GetString(295);//Konfiguracja Blok Wmbus:
            menuItem_Oblicz.Text = Language.GetString(296);//Oblicz
            mi_Exit.Text = Language.GetString(260);//Wyjście
        }

        private void PobierzUrządzenia()
        {
            // Lists every device type except Unknown, keeping the enum value on each item. The
            // first one becomes selected.
            foreach (AT.Models.Devices.Types type in Enum.GetValues(typeof(AT.Models.Devices.Types)))
                if (type != AT.Models.Devices.Types.Unknown)
                    cbx_TypUrządzenia.Items.Add(new ComboBoxItem(type.ToString(), type));
            cbx_TypUrządzenia.SelectedIndex = 0;

            // The power lists hold dBm figures; each becomes an item carrying its value.
            foreach (var cbx in new[] { cbx_MocRamkiCfg, cbx_MocWmbus })
            {
                // The items are copied out before Clear because they are re-added in converted
                // form. A string that is not an integer makes int.Parse throw here.
                var items = new object[cbx.Items.Count];
                cbx.Items.CopyTo(items, 0);
                cbx.Items.Clear();
                foreach (string item in items)
                    cbx.Items.Add(new ComboBoxItem(item, int.Parse(item)));
                // The last entry is selected by default, so MocCfg and MocWmbus always find an
                // item.
                cbx.SelectedIndex = cbx.Items.Count - 1;
            }
        }

        private void menuItem_Oblicz_Click(object sender, EventArgs e)
        {
            // The wM-Bus and configuration frames sent in a month of the given working days and hours,
            // each with the power it is sent at, and the wM-Bus bytes they make.
            decimal sekundyPracy = nud_LiczbaDniPracyWMiesiącu.Value * nud_LiczbaGodzinPracy.Value * 3600;
            // The designer sets each period's minimum to 1, so there is no division by zero, and
            // Floor drops a partial period. With the defaults, 30 days × 24 h gives 2,592,000 s. A
            // 60 s period then yields 43,200 wM-Bus frames, and a 30 s period yields 86,400
            // configuration frames.
            decimal ramkiWmbus = Math.Floor(sekundyPracy / nud_OkresRamkiWmbus.Value);
            decimal ramkiCfg = Math.Floor(sekundyPracy / nud_OkresRamkiCfg.Value);
            // Format string 297 receives, in order: the wM-Bus frame count, the wM-Bus power, the
            // total wM-Bus bytes, the configuration frame count and the configuration power.
            MessageBox.Show(string.Format(Language.GetString(297), ramkiWmbus, MocWmbus, ramkiWmbus * RozmiarRamkiWmbus(), ramkiCfg, MocCfg), Language.GetString(264));
        }

        /// <summary>
        /// Builds the same layer list whatever type is chosen; the selected device type is not read
        /// here.
        /// </summary>
        private void cbx_TypUrządzenia_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The layers of a wM-Bus frame (017's WmbusFrameAvailableDataLengthProvider): link
            // header and CI always, then the application header and AES verification as chosen.
            checkBoxPanel_KonfiguracjaWmbus.Clear();
            checkBoxPanel_KonfiguracjaWmbus.Add("Header (10 B)", 10).Checked = true;
            checkBoxPanel_KonfiguracjaWmbus.Add("CI (1 B)", 1).Checked = true;
            // The two application-header choices take their byte counts from the AppDataHeaderType
            // values.
            checkBoxPanel_KonfiguracjaWmbus.Add("Short header (4 B)", (int)AT.Communication.Protocols.Wmbus.Helpers.AppDataHeaderType.Short);
            checkBoxPanel_KonfiguracjaWmbus.Add("Long header (12 B)", (int)AT.Communication.Protocols.Wmbus.Helpers.AppDataHeaderType.Long);
            // The Tag -2 marks 2 encrypted verification bytes, which RozmiarRamkiWmbus pads to a
            // whole AES block.
            checkBoxPanel_KonfiguracjaWmbus.Add("AES (2 B + 16 B blocks)", -2);
            this.tbx_LiczbaBajtów.Text = this.RozmiarRamkiWmbus().ToString();
        }

        #endregion Metody

        #region Zdarzenia

        /// <summary>
        /// Keeps the read-only byte count in step with every checkbox change.
        /// </summary>
        private void checkBoxPanel_KonfiguracjaWmbus_CheckBoxStateChanged(object sender, EventArgs e)
        {
            this.tbx_LiczbaBajtów.Text = this.RozmiarRamkiWmbus().ToString();
        }

        #endregion Zdarzenia

        #region Pomocnicze

        /// <summary>
        /// Positive Tags are added directly. A negative Tag is stored as its magnitude, and if
        /// several were checked the last one wins. Example: with Header, CI and AES checked, 10 + 1
        /// = 11, and the 2 encrypted bytes round up to (2 + 15) / 16 * 16 = 16, giving 27. Sums
        /// above 255 are capped so the result fits a byte.
        /// </summary>
        private byte RozmiarRamkiWmbus()
        {
            int rozmiar = 0, szyfrowane = -1;
            foreach (var checkBox in checkBoxPanel_KonfiguracjaWmbus.CheckBoxes)
                if (checkBox.Checked)
                {
                    if ((int)checkBox.Tag < 0)
                        szyfrowane = -(int)checkBox.Tag;
                    else
                        rozmiar += (int)checkBox.Tag;
                }
            // The encrypted part (verification bytes) fills whole 16-byte AES blocks.
            if (szyfrowane > 0)
                rozmiar += (szyfrowane + 15) / 16 * 16;
            return (byte)Math.Min(rozmiar, 255);
        }

        private void mi_Exit_Click(object sender, EventArgs e)
        {
            // The form has its control box turned off, so this menu item is how it is closed.
            this.Close();
        }

        #endregion Pomocnicze

        #region Metody Formy

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatteryLifeCalculator));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mi_Exit = new System.Windows.Forms.MenuItem();
            this.menuItem_Oblicz = new System.Windows.Forms.MenuItem();
            this.label_mocCfg = new System.Windows.Forms.Label();
            this.cbx_MocRamkiCfg = new System.Windows.Forms.ComboBox();
            this.label_OkresRamkiCfg = new System.Windows.Forms.Label();
            this.cbx_MocWmbus = new System.Windows.Forms.ComboBox();
            this.label_MocWmbus = new System.Windows.Forms.Label();
            this.label_OkresRamkiWmbus = new System.Windows.Forms.Label();
            this.label_KonfiguracjaWmbus = new System.Windows.Forms.Label();
            this.label_LiczbaDniPracy = new System.Windows.Forms.Label();
            this.label_GodzinPracy = new System.Windows.Forms.Label();
            this.nud_OkresRamkiWmbus = new System.Windows.Forms.NumericUpDown();
            this.nud_LiczbaDniPracyWMiesiącu = new System.Windows.Forms.NumericUpDown();
            this.nud_OkresRamkiCfg = new System.Windows.Forms.NumericUpDown();
            this.nud_LiczbaGodzinPracy = new System.Windows.Forms.NumericUpDown();
            this.label_TypUrządzenia = new System.Windows.Forms.Label();
            this.cbx_TypUrządzenia = new System.Windows.Forms.ComboBox();
            this.tbx_LiczbaBajtów = new System.Windows.Forms.TextBox();
            this.checkBoxPanel_KonfiguracjaWmbus = new Torroza.Controls.CheckBoxPanel();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mi_Exit);
            this.mainMenu1.MenuItems.Add(this.menuItem_Oblicz);
            // 
            // mi_Exit
            // 
            resources.ApplyResources(this.mi_Exit, "mi_Exit");
            this.mi_Exit.Click += new System.EventHandler(this.mi_Exit_Click);
            // 
            // menuItem_Oblicz
            // 
            resources.ApplyResources(this.menuItem_Oblicz, "menuItem_Oblicz");
            this.menuItem_Oblicz.Click += new System.EventHandler(this.menuItem_Oblicz_Click);
            // 
            // label_mocCfg
            // 
            resources.ApplyResources(this.label_mocCfg, "label_mocCfg");
            this.label_mocCfg.Name = "label_mocCfg";
            // 
            // cbx_MocRamkiCfg
            // 
            this.cbx_MocRamkiCfg.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cbx_MocRamkiCfg, "cbx_MocRamkiCfg");
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items1"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items2"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items3"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items4"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items5"));
            this.cbx_MocRamkiCfg.Items.Add(resources.GetString("cbx_MocRamkiCfg.Items6"));
            this.cbx_MocRamkiCfg.Name = "cbx_MocRamkiCfg";
            // 
            // label_OkresRamkiCfg
            // 
            resources.ApplyResources(this.label_OkresRamkiCfg, "label_OkresRamkiCfg");
            this.label_OkresRamkiCfg.Name = "label_OkresRamkiCfg";
            // 
            // cbx_MocWmbus
            // 
            this.cbx_MocWmbus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cbx_MocWmbus, "cbx_MocWmbus");
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items1"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items2"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items3"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items4"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items5"));
            this.cbx_MocWmbus.Items.Add(resources.GetString("cbx_MocWmbus.Items6"));
            this.cbx_MocWmbus.Name = "cbx_MocWmbus";
            // 
            // label_MocWmbus
            // 
            resources.ApplyResources(this.label_MocWmbus, "label_MocWmbus");
            this.label_MocWmbus.Name = "label_MocWmbus";
            // 
            // label_OkresRamkiWmbus
            // 
            resources.ApplyResources(this.label_OkresRamkiWmbus, "label_OkresRamkiWmbus");
            this.label_OkresRamkiWmbus.Name = "label_OkresRamkiWmbus";
            // 
            // label_KonfiguracjaWmbus
            // 
            resources.ApplyResources(this.label_KonfiguracjaWmbus, "label_KonfiguracjaWmbus");
            this.label_KonfiguracjaWmbus.Name = "label_KonfiguracjaWmbus";
            // 
            // label_LiczbaDniPracy
            // 
            resources.ApplyResources(this.label_LiczbaDniPracy, "label_LiczbaDniPracy");
            this.label_LiczbaDniPracy.Name = "label_LiczbaDniPracy";
            // 
            // label_GodzinPracy
            // 
            resources.ApplyResources(this.label_GodzinPracy, "label_GodzinPracy");
            this.label_GodzinPracy.Name = "label_GodzinPracy";
            // 
            // nud_OkresRamkiWmbus
            // 
            this.nud_OkresRamkiWmbus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.nud_OkresRamkiWmbus, "nud_OkresRamkiWmbus");
            this.nud_OkresRamkiWmbus.Maximum = new decimal(new int[] {
            16383,
            0,
            0,
            0});
            this.nud_OkresRamkiWmbus.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_OkresRamkiWmbus.Name = "nud_OkresRamkiWmbus";
            this.nud_OkresRamkiWmbus.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // nud_LiczbaDniPracyWMiesiącu
            // 
            this.nud_LiczbaDniPracyWMiesiącu.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.nud_LiczbaDniPracyWMiesiącu, "nud_LiczbaDniPracyWMiesiącu");
            this.nud_LiczbaDniPracyWMiesiącu.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nud_LiczbaDniPracyWMiesiącu.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_LiczbaDniPracyWMiesiącu.Name = "nud_LiczbaDniPracyWMiesiącu";
            this.nud_LiczbaDniPracyWMiesiącu.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // nud_OkresRamkiCfg
            // 
            this.nud_OkresRamkiCfg.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.nud_OkresRamkiCfg, "nud_OkresRamkiCfg");
            this.nud_OkresRamkiCfg.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nud_OkresRamkiCfg.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_OkresRamkiCfg.Name = "nud_OkresRamkiCfg";
            this.nud_OkresRamkiCfg.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // nud_LiczbaGodzinPracy
            // 
            this.nud_LiczbaGodzinPracy.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.nud_LiczbaGodzinPracy, "nud_LiczbaGodzinPracy");
            this.nud_LiczbaGodzinPracy.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nud_LiczbaGodzinPracy.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_LiczbaGodzinPracy.Name = "nud_LiczbaGodzinPracy";
            this.nud_LiczbaGodzinPracy.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // 
            // label_TypUrządzenia
            // 
            resources.ApplyResources(this.label_TypUrządzenia, "label_TypUrządzenia");
            this.label_TypUrządzenia.Name = "label_TypUrządzenia";
            // 
            // cbx_TypUrządzenia
            // 
            this.cbx_TypUrządzenia.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.cbx_TypUrządzenia, "cbx_TypUrządzenia");
            this.cbx_TypUrządzenia.Name = "cbx_TypUrządzenia";
            this.cbx_TypUrządzenia.SelectedIndexChanged += new System.EventHandler(this.cbx_TypUrządzenia_SelectedIndexChanged);
            // 
            // tbx_LiczbaBajtów
            // 
            this.tbx_LiczbaBajtów.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.tbx_LiczbaBajtów, "tbx_LiczbaBajtów");
            this.tbx_LiczbaBajtów.Name = "tbx_LiczbaBajtów";
            this.tbx_LiczbaBajtów.ReadOnly = true;
            // 
            // checkBoxPanel_KonfiguracjaWmbus
            // 
            this.checkBoxPanel_KonfiguracjaWmbus.AutoSize = true;
            this.checkBoxPanel_KonfiguracjaWmbus.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.checkBoxPanel_KonfiguracjaWmbus, "checkBoxPanel_KonfiguracjaWmbus");
            this.checkBoxPanel_KonfiguracjaWmbus.Name = "checkBoxPanel_KonfiguracjaWmbus";
            this.checkBoxPanel_KonfiguracjaWmbus.CheckBoxStateChanged += new System.EventHandler(this.checkBoxPanel_KonfiguracjaWmbus_CheckBoxStateChanged);
            // 
            // KalkulatorBaterii
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxPanel_KonfiguracjaWmbus);
            this.Controls.Add(this.tbx_LiczbaBajtów);
            this.Controls.Add(this.nud_LiczbaDniPracyWMiesiącu);
            this.Controls.Add(this.nud_OkresRamkiCfg);
            this.Controls.Add(this.nud_LiczbaGodzinPracy);
            this.Controls.Add(this.nud_OkresRamkiWmbus);
            this.Controls.Add(this.cbx_MocWmbus);
            this.Controls.Add(this.cbx_TypUrządzenia);
            this.Controls.Add(this.cbx_MocRamkiCfg);
            this.Controls.Add(this.label_LiczbaDniPracy);
            this.Controls.Add(this.label_GodzinPracy);
            this.Controls.Add(this.label_KonfiguracjaWmbus);
            this.Controls.Add(this.label_OkresRamkiWmbus);
            this.Controls.Add(this.label_MocWmbus);
            this.Controls.Add(this.label_OkresRamkiCfg);
            this.Controls.Add(this.label_TypUrządzenia);
            this.Controls.Add(this.label_mocCfg);
            this.Menu = this.mainMenu1;
            this.Name = "KalkulatorBaterii";
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Metody Formy
    }
}
