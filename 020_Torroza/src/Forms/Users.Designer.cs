namespace Torroza.Forms
{
	sealed partial class Users
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Users));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mi_Exit = new System.Windows.Forms.MenuItem();
			this.panel_ChangePswd = new System.Windows.Forms.Panel();
			this.label_New = new System.Windows.Forms.Label();
			this.label_Uzytkownik3 = new System.Windows.Forms.Label();
			this.label_Old = new System.Windows.Forms.Label();
			this.btn_ChangePswd = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label_ZmianaHasla = new System.Windows.Forms.Label();
			this.tbx_NewPassword = new System.Windows.Forms.TextBox();
			this.tbx_OldPassword = new System.Windows.Forms.TextBox();
			this.panel_LogIn = new System.Windows.Forms.Panel();
			this.cbx_User = new System.Windows.Forms.ComboBox();
			this.label_Zaloguj = new System.Windows.Forms.Label();
			this.label_Uzytkownik = new System.Windows.Forms.Label();
			this.textBox_Hasło = new System.Windows.Forms.TextBox();
			this.btn_Log = new System.Windows.Forms.Button();
			this.panel_LogOut = new System.Windows.Forms.Panel();
			this.label_Uzytkownik2 = new System.Windows.Forms.Label();
			this.lbl_UserName = new System.Windows.Forms.Label();
			this.label_Zalogowano = new System.Windows.Forms.Label();
			this.btn_LogOut = new System.Windows.Forms.Button();
			this.label_haslo = new System.Windows.Forms.Label();
			this.panel_ChangePswd.SuspendLayout();
			this.panel_LogIn.SuspendLayout();
			this.panel_LogOut.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.mi_Exit);
			// 
			// mi_Exit
			// 
			resources.ApplyResources(this.mi_Exit, "mi_Exit");
			this.mi_Exit.Click += new System.EventHandler(this.mi_Exit_Click);
			// 
			// panel_ChangePswd
			// 
			this.panel_ChangePswd.Controls.Add(this.label_New);
			this.panel_ChangePswd.Controls.Add(this.label_Uzytkownik3);
			this.panel_ChangePswd.Controls.Add(this.label_Old);
			this.panel_ChangePswd.Controls.Add(this.btn_ChangePswd);
			this.panel_ChangePswd.Controls.Add(this.comboBox1);
			this.panel_ChangePswd.Controls.Add(this.label_ZmianaHasla);
			this.panel_ChangePswd.Controls.Add(this.tbx_NewPassword);
			this.panel_ChangePswd.Controls.Add(this.tbx_OldPassword);
			resources.ApplyResources(this.panel_ChangePswd, "panel_ChangePswd");
			this.panel_ChangePswd.Name = "panel_ChangePswd";
			// 
			// label_New
			// 
			resources.ApplyResources(this.label_New, "label_New");
			this.label_New.Name = "label_New";
			// 
			// label_Uzytkownik3
			// 
			resources.ApplyResources(this.label_Uzytkownik3, "label_Uzytkownik3");
			this.label_Uzytkownik3.Name = "label_Uzytkownik3";
			// 
			// label_Old
			// 
			resources.ApplyResources(this.label_Old, "label_Old");
			this.label_Old.Name = "label_Old";
			// 
			// btn_ChangePswd
			// 
			resources.ApplyResources(this.btn_ChangePswd, "btn_ChangePswd");
			this.btn_ChangePswd.Name = "btn_ChangePswd";
			this.btn_ChangePswd.Click += new System.EventHandler(this.btn_ChangePswd_Click);
			// 
			// comboBox1
			// 
			resources.ApplyResources(this.comboBox1, "comboBox1");
			this.comboBox1.Name = "comboBox1";
			// 
			// label_ZmianaHasla
			// 
			resources.ApplyResources(this.label_ZmianaHasla, "label_ZmianaHasla");
			this.label_ZmianaHasla.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label_ZmianaHasla.Name = "label_ZmianaHasla";
			// 
			// tbx_NewPassword
			// 
			resources.ApplyResources(this.tbx_NewPassword, "tbx_NewPassword");
			this.tbx_NewPassword.Name = "tbx_NewPassword";
			// 
			// tbx_OldPassword
			// 
			resources.ApplyResources(this.tbx_OldPassword, "tbx_OldPassword");
			this.tbx_OldPassword.Name = "tbx_OldPassword";
			// 
			// panel_LogIn
			// 
			this.panel_LogIn.Controls.Add(this.label_haslo);
			this.panel_LogIn.Controls.Add(this.cbx_User);
			this.panel_LogIn.Controls.Add(this.label_Zaloguj);
			this.panel_LogIn.Controls.Add(this.label_Uzytkownik);
			this.panel_LogIn.Controls.Add(this.textBox_Hasło);
			this.panel_LogIn.Controls.Add(this.btn_Log);
			resources.ApplyResources(this.panel_LogIn, "panel_LogIn");
			this.panel_LogIn.Name = "panel_LogIn";
			// 
			// cbx_User
			// 
			resources.ApplyResources(this.cbx_User, "cbx_User");
			this.cbx_User.Name = "cbx_User";
			// 
			// label_Zaloguj
			// 
			resources.ApplyResources(this.label_Zaloguj, "label_Zaloguj");
			this.label_Zaloguj.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label_Zaloguj.Name = "label_Zaloguj";
			// 
			// label_Uzytkownik
			// 
			resources.ApplyResources(this.label_Uzytkownik, "label_Uzytkownik");
			this.label_Uzytkownik.Name = "label_Uzytkownik";
			// 
			// textBox_Hasło
			// 
			resources.ApplyResources(this.textBox_Hasło, "textBox_Hasło");
			this.textBox_Hasło.Name = "textBox_Hasło";
			// 
			// btn_Log
			// 
			resources.ApplyResources(this.btn_Log, "btn_Log");
			this.btn_Log.Name = "btn_Log";
			this.btn_Log.Click += new System.EventHandler(this.btn_Log_Click);
			// 
			// panel_LogOut
			// 
			this.panel_LogOut.Controls.Add(this.label_Uzytkownik2);
			this.panel_LogOut.Controls.Add(this.lbl_UserName);
			this.panel_LogOut.Controls.Add(this.label_Zalogowano);
			this.panel_LogOut.Controls.Add(this.btn_LogOut);
			resources.ApplyResources(this.panel_LogOut, "panel_LogOut");
			this.panel_LogOut.Name = "panel_LogOut";
			// 
			// label_Uzytkownik2
			// 
			resources.ApplyResources(this.label_Uzytkownik2, "label_Uzytkownik2");
			this.label_Uzytkownik2.Name = "label_Uzytkownik2";
			// 
			// lbl_UserName
			// 
			resources.ApplyResources(this.lbl_UserName, "lbl_UserName");
			this.lbl_UserName.ForeColor = System.Drawing.Color.Maroon;
			this.lbl_UserName.Name = "lbl_UserName";
			// 
			// label_Zalogowano
			// 
			resources.ApplyResources(this.label_Zalogowano, "label_Zalogowano");
			this.label_Zalogowano.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label_Zalogowano.Name = "label_Zalogowano";
			// 
			// btn_LogOut
			// 
			resources.ApplyResources(this.btn_LogOut, "btn_LogOut");
			this.btn_LogOut.Name = "btn_LogOut";
			this.btn_LogOut.Click += new System.EventHandler(this.btn_LogOut_Click);
			// 
			// label_haslo
			// 
			resources.ApplyResources(this.label_haslo, "label_haslo");
			this.label_haslo.Name = "label_haslo";
			// 
			// Users
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.panel_ChangePswd);
			this.Controls.Add(this.panel_LogOut);
			this.Controls.Add(this.panel_LogIn);
			this.Menu = this.mainMenu1;
			this.Name = "Users";
			this.panel_ChangePswd.ResumeLayout(false);
			this.panel_LogIn.ResumeLayout(false);
			this.panel_LogOut.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mi_Exit;
		private System.Windows.Forms.Panel panel_ChangePswd;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label_ZmianaHasla;
		private System.Windows.Forms.TextBox tbx_NewPassword;
		private System.Windows.Forms.TextBox tbx_OldPassword;
		private System.Windows.Forms.Button btn_ChangePswd;
		private System.Windows.Forms.Panel panel_LogIn;
		private System.Windows.Forms.Label label_Zaloguj;
		private System.Windows.Forms.TextBox textBox_Hasło;
		private System.Windows.Forms.Button btn_Log;
		private System.Windows.Forms.Panel panel_LogOut;
		private System.Windows.Forms.Button btn_LogOut;
		private System.Windows.Forms.Label label_New;
		private System.Windows.Forms.Label label_Old;
		private System.Windows.Forms.Label label_Uzytkownik3;
		private System.Windows.Forms.Label label_Zalogowano;
		private System.Windows.Forms.Label label_Uzytkownik2;
		private System.Windows.Forms.Label lbl_UserName;
		private System.Windows.Forms.ComboBox cbx_User;
		private System.Windows.Forms.Label label_Uzytkownik;
		private System.Windows.Forms.Label label_haslo;
	}
}
