namespace Torroza.Forms
{
    partial class MainForm
    {
        /// <summary>
        /// Контейнер компонентов формы.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.Label lbl_User;
        private System.Windows.Forms.Label lbl_AppVersion;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private Torroza.Controls.ImageButton button_BatteryCalculator;
        private Torroza.Controls.ImageButton button_Login;
        private Torroza.Controls.ImageButton button_ServiceMode;
        private Torroza.Controls.ImageButton button_InstallerMode;
        private Torroza.Controls.ImageButton button_Route;
        private Torroza.Controls.ImageButton button_Exit;
        private Torroza.Controls.ImageButton button_Settings;

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing">true, если управляемые ресурсы должны быть освобождены.</param>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MainForm ) );
            this.lbl_User = new System.Windows.Forms.Label();
            this.lbl_AppVersion = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_InstallerMode = new Torroza.Controls.ImageButton();
            this.button_ServiceMode = new Torroza.Controls.ImageButton();
            this.button_Route = new Torroza.Controls.ImageButton();
            this.button_Settings = new Torroza.Controls.ImageButton();
            this.button_BatteryCalculator = new Torroza.Controls.ImageButton();
            this.button_Login = new Torroza.Controls.ImageButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button_Exit = new Torroza.Controls.ImageButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lbl_dbVersion = new System.Windows.Forms.Label();
            this.labelDebug = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_User
            // 
            resources.ApplyResources( this.lbl_User, "lbl_User" );
            this.lbl_User.Name = "lbl_User";
            // 
            // lbl_AppVersion
            // 
            resources.ApplyResources( this.lbl_AppVersion, "lbl_AppVersion" );
            this.lbl_AppVersion.Name = "lbl_AppVersion";
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.lbl_User );
            resources.ApplyResources( this.panel1, "panel1" );
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add( this.button_InstallerMode );
            this.panel2.Controls.Add( this.button_ServiceMode );
            this.panel2.Controls.Add( this.button_Route );
            resources.ApplyResources( this.panel2, "panel2" );
            this.panel2.Name = "panel2";
            // 
            // button_InstallerMode
            // 
            resources.ApplyResources( this.button_InstallerMode, "button_InstallerMode" );
            this.button_InstallerMode.Image = ((System.Drawing.Image)(resources.GetObject( "button_InstallerMode.Image" )));
            this.button_InstallerMode.MarginTop = 3;
            this.button_InstallerMode.Name = "button_InstallerMode";
            this.button_InstallerMode.ScaleImage = true;
            this.button_InstallerMode.Click += new System.EventHandler( this.button_InstallerMode_Click );
            // 
            // button_ServiceMode
            // 
            resources.ApplyResources( this.button_ServiceMode, "button_ServiceMode" );
            this.button_ServiceMode.Image = ((System.Drawing.Image)(resources.GetObject( "button_ServiceMode.Image" )));
            this.button_ServiceMode.MarginTop = 3;
            this.button_ServiceMode.Name = "button_ServiceMode";
            this.button_ServiceMode.ScaleImage = true;
            this.button_ServiceMode.Click += new System.EventHandler( this.button_ServiceMode_Click );
            // 
            // button_Route
            // 
            resources.ApplyResources( this.button_Route, "button_Route" );
            this.button_Route.Image = ((System.Drawing.Image)(resources.GetObject( "button_Route.Image" )));
            this.button_Route.MarginTop = 3;
            this.button_Route.Name = "button_Route";
            this.button_Route.ScaleImage = true;
            this.button_Route.Click += new System.EventHandler( this.button_Route_Click );
            // 
            // button_Settings
            // 
            resources.ApplyResources( this.button_Settings, "button_Settings" );
            this.button_Settings.Image = ((System.Drawing.Image)(resources.GetObject( "button_Settings.Image" )));
            this.button_Settings.MarginTop = 3;
            this.button_Settings.Name = "button_Settings";
            this.button_Settings.ScaleImage = true;
            this.button_Settings.Click += new System.EventHandler( this.button_Settings_Click );
            // 
            // button_BatteryCalculator
            // 
            resources.ApplyResources( this.button_BatteryCalculator, "button_BatteryCalculator" );
            this.button_BatteryCalculator.Image = ((System.Drawing.Image)(resources.GetObject( "button_BatteryCalculator.Image" )));
            this.button_BatteryCalculator.MarginTop = 3;
            this.button_BatteryCalculator.Name = "button_BatteryCalculator";
            this.button_BatteryCalculator.ScaleImage = true;
            this.button_BatteryCalculator.Click += new System.EventHandler( this.button_BatteryCalculator_Click );
            // 
            // button_Login
            // 
            resources.ApplyResources( this.button_Login, "button_Login" );
            this.button_Login.Image = ((System.Drawing.Image)(resources.GetObject( "button_Login.Image" )));
            this.button_Login.MarginTop = 3;
            this.button_Login.Name = "button_Login";
            this.button_Login.ScaleImage = true;
            this.button_Login.Click += new System.EventHandler( this.button_Login_Click );
            // 
            // panel3
            // 
            this.panel3.Controls.Add( this.button_Exit );
            this.panel3.Controls.Add( this.button_Settings );
            this.panel3.Controls.Add( this.button_Login );
            resources.ApplyResources( this.panel3, "panel3" );
            this.panel3.Name = "panel3";
            // 
            // button_Exit
            // 
            resources.ApplyResources( this.button_Exit, "button_Exit" );
            this.button_Exit.Image = ((System.Drawing.Image)(resources.GetObject( "button_Exit.Image" )));
            this.button_Exit.MarginTop = 3;
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.ScaleImage = true;
            this.button_Exit.Click += new System.EventHandler( this.button_Exit_Click );
            // 
            // panel4
            // 
            this.panel4.Controls.Add( this.button_BatteryCalculator );
            resources.ApplyResources( this.panel4, "panel4" );
            this.panel4.Name = "panel4";
            this.panel4.GotFocus += new System.EventHandler( this.panel4_GotFocus );
            // 
            // lbl_dbVersion
            // 
            resources.ApplyResources( this.lbl_dbVersion, "lbl_dbVersion" );
            this.lbl_dbVersion.Name = "lbl_dbVersion";
            // 
            // labelDebug
            // 
            resources.ApplyResources( this.labelDebug, "labelDebug" );
            this.labelDebug.ForeColor = System.Drawing.Color.Red;
            this.labelDebug.Name = "labelDebug";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources( this, "$this" );
            this.ControlBox = false;
            this.Controls.Add( this.labelDebug );
            this.Controls.Add( this.lbl_dbVersion );
            this.Controls.Add( this.panel4 );
            this.Controls.Add( this.panel3 );
            this.Controls.Add( this.panel2 );
            this.Controls.Add( this.lbl_AppVersion );
            this.Controls.Add( this.panel1 );
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Load += new System.EventHandler( this.MainForm_Load );
            this.panel1.ResumeLayout( false );
            this.panel2.ResumeLayout( false );
            this.panel3.ResumeLayout( false );
            this.panel4.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        #endregion
    }
}
