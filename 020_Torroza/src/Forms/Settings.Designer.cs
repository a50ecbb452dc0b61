namespace Torroza.Forms
{
    partial class Settings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.Button btn_DevInfo;
        private System.Windows.Forms.ComboBox portNamesComboBox;
        private System.Windows.Forms.Label label_WybierzPort;
        private System.Windows.Forms.Button button_OdczytAfc;
        private System.Windows.Forms.Button button_ZapiszAfc;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_Afc;
        private System.Windows.Forms.Button button_ZapiszKlucz;
        private System.Windows.Forms.TextBox textBox_KluczAES;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_Common;
        private System.Windows.Forms.TabPage tabPage_Afc;
        private System.Windows.Forms.TabPage tabPage_Aes;
        private System.Windows.Forms.TabPage tabPage_Workabout;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_WorkaboutCheckRegisters;
        private System.Windows.Forms.CheckBox checkBox_ZapiszLogi;
        private System.Windows.Forms.TabPage tabPage_Alarms;
        private Torroza.Controls.AlarmsPickerControl alarmsPickerControl1;
        private System.Windows.Forms.CheckBox checkBox_MetisIntegration;
        private System.Windows.Forms.PictureBox pictureBox_SerialPortInfo;
        private System.Windows.Forms.Button button_MetisIntegrationSettings;
        private System.Windows.Forms.ComboBox comboBoxConverterType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericMaxCountRead;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuItem menuClose;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.btn_DevInfo = new System.Windows.Forms.Button();
            this.portNamesComboBox = new System.Windows.Forms.ComboBox();
            this.label_WybierzPort = new System.Windows.Forms.Label();
            this.button_OdczytAfc = new System.Windows.Forms.Button();
            this.button_ZapiszAfc = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_Afc = new System.Windows.Forms.NumericUpDown();
            this.button_ZapiszKlucz = new System.Windows.Forms.Button();
            this.textBox_KluczAES = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_Common = new System.Windows.Forms.TabPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numericMaxCountRead = new System.Windows.Forms.NumericUpDown();
            this.comboBoxConverterType = new System.Windows.Forms.ComboBox();
            this.button_MetisIntegrationSettings = new System.Windows.Forms.Button();
            this.pictureBox_SerialPortInfo = new System.Windows.Forms.PictureBox();
            this.checkBox_MetisIntegration = new System.Windows.Forms.CheckBox();
            this.checkBox_ZapiszLogi = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPage_Alarms = new System.Windows.Forms.TabPage();
            this.tabPage_Afc = new System.Windows.Forms.TabPage();
            this.tabPage_Aes = new System.Windows.Forms.TabPage();
            this.tabPage_Workabout = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.button_WorkaboutCheckRegisters = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuClose = new System.Windows.Forms.MenuItem();
            this.alarmsPickerControl1 = new Torroza.Controls.AlarmsPickerControl();
            this.tabControl1.SuspendLayout();
            this.tabPage_Common.SuspendLayout();
            this.tabPage_Alarms.SuspendLayout();
            this.tabPage_Afc.SuspendLayout();
            this.tabPage_Aes.SuspendLayout();
            this.tabPage_Workabout.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // btn_DevInfo
            // 
            resources.ApplyResources(this.btn_DevInfo, "btn_DevInfo");
            this.btn_DevInfo.Name = "btn_DevInfo";
            this.btn_DevInfo.Click += new System.EventHandler(this.btn_DevInfo_Click);
            // 
            // portNamesComboBox
            // 
            resources.ApplyResources(this.portNamesComboBox, "portNamesComboBox");
            this.portNamesComboBox.Name = "portNamesComboBox";
            // 
            // label_WybierzPort
            // 
            resources.ApplyResources(this.label_WybierzPort, "label_WybierzPort");
            this.label_WybierzPort.Name = "label_WybierzPort";
            // 
            // button_OdczytAfc
            // 
            resources.ApplyResources(this.button_OdczytAfc, "button_OdczytAfc");
            this.button_OdczytAfc.Name = "button_OdczytAfc";
            this.button_OdczytAfc.Click += new System.EventHandler(this.button_OdczytAfc_Click);
            // 
            // button_ZapiszAfc
            // 
            resources.ApplyResources(this.button_ZapiszAfc, "button_ZapiszAfc");
            this.button_ZapiszAfc.Name = "button_ZapiszAfc";
            this.button_ZapiszAfc.Click += new System.EventHandler(this.button_ZapiszAfc_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numericUpDown_Afc
            // 
            this.numericUpDown_Afc.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.numericUpDown_Afc, "numericUpDown_Afc");
            this.numericUpDown_Afc.Name = "numericUpDown_Afc";
            // 
            // button_ZapiszKlucz
            // 
            resources.ApplyResources(this.button_ZapiszKlucz, "button_ZapiszKlucz");
            this.button_ZapiszKlucz.Name = "button_ZapiszKlucz";
            this.button_ZapiszKlucz.Click += new System.EventHandler(this.button_ZapiszKlucz_Click);
            // 
            // textBox_KluczAES
            // 
            resources.ApplyResources(this.textBox_KluczAES, "textBox_KluczAES");
            this.textBox_KluczAES.Name = "textBox_KluczAES";
            this.textBox_KluczAES.TextChanged += new System.EventHandler(this.textBox_KluczAES_TextChanged);
            this.textBox_KluczAES.LostFocus += new System.EventHandler(this.textBox_KluczAES_LostFocus);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_Common);
            this.tabControl1.Controls.Add(this.tabPage_Alarms);
            this.tabControl1.Controls.Add(this.tabPage_Afc);
            this.tabControl1.Controls.Add(this.tabPage_Aes);
            this.tabControl1.Controls.Add(this.tabPage_Workabout);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage_Common
            // 
            this.tabPage_Common.Controls.Add(this.pictureBox1);
            this.tabPage_Common.Controls.Add(this.label5);
            this.tabPage_Common.Controls.Add(this.numericMaxCountRead);
            this.tabPage_Common.Controls.Add(this.comboBoxConverterType);
            this.tabPage_Common.Controls.Add(this.button_MetisIntegrationSettings);
            this.tabPage_Common.Controls.Add(this.pictureBox_SerialPortInfo);
            this.tabPage_Common.Controls.Add(this.checkBox_MetisIntegration);
            this.tabPage_Common.Controls.Add(this.checkBox_ZapiszLogi);
            this.tabPage_Common.Controls.Add(this.portNamesComboBox);
            this.tabPage_Common.Controls.Add(this.btn_DevInfo);
            this.tabPage_Common.Controls.Add(this.label4);
            this.tabPage_Common.Controls.Add(this.label_WybierzPort);
            resources.ApplyResources(this.tabPage_Common, "tabPage_Common");
            this.tabPage_Common.Name = "tabPage_Common";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // numericMaxCountRead
            // 
            this.numericMaxCountRead.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.numericMaxCountRead, "numericMaxCountRead");
            this.numericMaxCountRead.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericMaxCountRead.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMaxCountRead.Name = "numericMaxCountRead";
            this.numericMaxCountRead.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericMaxCountRead.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // comboBoxConverterType
            // 
            this.comboBoxConverterType.Items.Add(resources.GetString("comboBoxConverterType.Items"));
            this.comboBoxConverterType.Items.Add(resources.GetString("comboBoxConverterType.Items1"));
            resources.ApplyResources(this.comboBoxConverterType, "comboBoxConverterType");
            this.comboBoxConverterType.Name = "comboBoxConverterType";
            this.comboBoxConverterType.SelectedIndexChanged += new System.EventHandler(this.comboBoxConverterType_SelectedIndexChanged);
            // 
            // button_MetisIntegrationSettings
            // 
            resources.ApplyResources(this.button_MetisIntegrationSettings, "button_MetisIntegrationSettings");
            this.button_MetisIntegrationSettings.Name = "button_MetisIntegrationSettings";
            this.button_MetisIntegrationSettings.Click += new System.EventHandler(this.button_MetisIntegrationSettings_Click);
            // 
            // pictureBox_SerialPortInfo
            // 
            resources.ApplyResources(this.pictureBox_SerialPortInfo, "pictureBox_SerialPortInfo");
            this.pictureBox_SerialPortInfo.Name = "pictureBox_SerialPortInfo";
            // 
            // checkBox_MetisIntegration
            // 
            resources.ApplyResources(this.checkBox_MetisIntegration, "checkBox_MetisIntegration");
            this.checkBox_MetisIntegration.Name = "checkBox_MetisIntegration";
            this.checkBox_MetisIntegration.CheckStateChanged += new System.EventHandler(this.checkBox_MetisIntegration_CheckStateChanged);
            this.checkBox_MetisIntegration.Click += new System.EventHandler(this.checkBox_MetisIntegration_Click);
            // 
            // checkBox_ZapiszLogi
            // 
            resources.ApplyResources(this.checkBox_ZapiszLogi, "checkBox_ZapiszLogi");
            this.checkBox_ZapiszLogi.Name = "checkBox_ZapiszLogi";
            this.checkBox_ZapiszLogi.CheckStateChanged += new System.EventHandler(this.checkBox_ZapiszLogi_CheckStateChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tabPage_Alarms
            // 
            this.tabPage_Alarms.Controls.Add(this.alarmsPickerControl1);
            resources.ApplyResources(this.tabPage_Alarms, "tabPage_Alarms");
            this.tabPage_Alarms.Name = "tabPage_Alarms";
            // 
            // tabPage_Afc
            // 
            this.tabPage_Afc.Controls.Add(this.button_OdczytAfc);
            this.tabPage_Afc.Controls.Add(this.label2);
            this.tabPage_Afc.Controls.Add(this.numericUpDown_Afc);
            this.tabPage_Afc.Controls.Add(this.button_ZapiszAfc);
            resources.ApplyResources(this.tabPage_Afc, "tabPage_Afc");
            this.tabPage_Afc.Name = "tabPage_Afc";
            // 
            // tabPage_Aes
            // 
            this.tabPage_Aes.Controls.Add(this.button_ZapiszKlucz);
            this.tabPage_Aes.Controls.Add(this.textBox_KluczAES);
            this.tabPage_Aes.Controls.Add(this.label3);
            resources.ApplyResources(this.tabPage_Aes, "tabPage_Aes");
            this.tabPage_Aes.Name = "tabPage_Aes";
            // 
            // tabPage_Workabout
            // 
            this.tabPage_Workabout.Controls.Add(this.label1);
            this.tabPage_Workabout.Controls.Add(this.button_WorkaboutCheckRegisters);
            resources.ApplyResources(this.tabPage_Workabout, "tabPage_Workabout");
            this.tabPage_Workabout.Name = "tabPage_Workabout";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button_WorkaboutCheckRegisters
            // 
            resources.ApplyResources(this.button_WorkaboutCheckRegisters, "button_WorkaboutCheckRegisters");
            this.button_WorkaboutCheckRegisters.Name = "button_WorkaboutCheckRegisters";
            this.button_WorkaboutCheckRegisters.Click += new System.EventHandler(this.button_WorkaboutCheckRegisters_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuClose);
            // 
            // menuClose
            // 
            resources.ApplyResources(this.menuClose, "menuClose");
            this.menuClose.Click += new System.EventHandler(this.menuClose_Click);
            // 
            // alarmsPickerControl1
            // 
            resources.ApplyResources(this.alarmsPickerControl1, "alarmsPickerControl1");
            this.alarmsPickerControl1.Name = "alarmsPickerControl1";
            // 
            // Settings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusBar);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_Common.ResumeLayout(false);
            this.tabPage_Alarms.ResumeLayout(false);
            this.tabPage_Afc.ResumeLayout(false);
            this.tabPage_Aes.ResumeLayout(false);
            this.tabPage_Workabout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
