/*
 * Lets the user log in as one of the account types offered in the drop-down, log out after a
 * confirmation, and change a password, with every caption taken from Language by numeric id.
 * Login, logout and password changes all act on the shared User.Current, and each state change
 * ends with ChangePanels, which shows either the login panel alone or the logout and password
 * panels.
 */
using System;
using System.Windows.Forms;
using Torroza.Core.Users;
using Torroza.Core.Languages;

namespace Torroza.Forms
{
	public sealed partial class Users : Form
	{
		public Users()
		{
			this.InitializeComponent();

			this.cbx_User.Items.Add(Language.GetString(152));
			this.cbx_User.Items.Add(Language.GetString(153));
			this.cbx_User.Items.Add(Language.GetString(154));

			// Both lists must be filled before ChangePanels runs, because it sets
			// comboBox1.SelectedIndex to 0 or 1, which needs those items to exist.
			this.comboBox1.Items.Add(Language.GetString(153));
			this.comboBox1.Items.Add(Language.GetString(154));

			this.ChangePanels();
			this.cbx_User.SelectedIndex = 0;

			this.Text = Language.GetString(287);
			this.label_Zaloguj.Text = Language.GetString(281);
			this.btn_Log.Text = Language.GetString(281);
			this.btn_LogOut.Text = Language.GetString(282);
			this.label_Uzytkownik.Text = Language.GetString(283);
			this.label_Uzytkownik2.Text = Language.GetString(283);
			this.label_Uzytkownik3.Text = Language.GetString(283);
			this.label_Zalogowano.Text = Language.GetString(284);
			this.label_ZmianaHasla.Text = Language.GetString(285);
			this.btn_ChangePswd.Text = Language.GetString(286);
			this.label_New.Text = Language.GetString(97);
			this.label_Old.Text = Language.GetString(129);
			this.mi_Exit.Text = Language.GetString(512);
			this.label_haslo.Text = String.Format("{0}:", Language.GetString(832));

			this.label_Zaloguj.Text = Language.GetString(281);
			this.btn_Log.Text = Language.GetString(281);

			// Cleared here; the ChangePanels call at the end fills it again when someone is
			// already logged in.
			this.lbl_UserName.Text = "";


			this.btn_LogOut.Text = Language.GetString(282);

			
			this.textBox_Hasło.PasswordChar = '*';
			// Second call, made after all captions are set, so the panel state and user name
			// reflect User.Current at the time the form opens.
			this.ChangePanels();			
		}





		/// <summary>
		/// Zaleœnie od stanu ustawiony jest widocznoœæ paneli
		/// </summary>
		public void ChangePanels()
		{
			this.SuspendLayout();

			User zalogowany = User.Current;
			if (zalogowany.LoggedUser == UserTypes.Stranger)
			{
				panel_LogIn.Visible = true;

				panel_LogOut.Visible = false;
				panel_ChangePswd.Visible = false;
			}
			else
			{
				// The caption id is 151 plus the enum value, matching the login list: index 0
				// gives type 1 and caption 152, index 2 gives type 3 and caption 154.
				lbl_UserName.Text = Language.GetString(151 + (int)User.Current.LoggedUser);
				
				this.panel_LogIn.Visible = false;

				this.panel_LogOut.Visible = true;
				this.panel_ChangePswd.Visible = true;

				// Types numbered below Stranger may pick either account to change; any other type
				// is locked to the second entry.
				if ((byte)User.Current.LoggedUser < (byte)UserTypes.Stranger)
				{
					this.comboBox1.Enabled = true;
					this.comboBox1.SelectedIndex = 0;
				}
				else
				{
					this.comboBox1.SelectedIndex = 1;
					this.comboBox1.Enabled = false;
				}
			}

			this.ResumeLayout();
		}



		private void btn_Log_Click(object sender, EventArgs e)
		{
			// The list index is shifted by one to get the user type, so index 0 logs in as type 1.
			bool logged = Torroza.Core.Users.User.Current.LogUser(this.textBox_Hasło.Text, (UserTypes)this.cbx_User.SelectedIndex+1);
			if (logged)
			{
				// The password is cleared only after a successful login; a failed attempt keeps
				// the typed text.
				this.textBox_Hasło.Text = "";
				this.ChangePanels();
			}
			else
			{
				MessageBox.Show(Language.GetString(23));
			}
		}

		private void mi_Exit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btn_LogOut_Click(object sender, EventArgs e)
		{
			if (DialogResult.Yes == MessageBox.Show(Language.GetString(240), Language.GetString(241), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
			{
				Torroza.Core.Users.User.Current.LoggedUser = UserTypes.Stranger;
				this.ChangePanels();
			}
		}

		private void btn_ChangePswd_Click(object sender, EventArgs e)
		{
			// Index 0 changes the Administrator password and index 1 the Inkasent one; both fields
			// are cleared only on success, and any other index does nothing.
			if(this.comboBox1.SelectedIndex == 0)
				if (Torroza.Core.Users.User.Current.ChangePswd(this.tbx_OldPassword.Text, this.tbx_NewPassword.Text, (byte)UserTypes.Administrator))
				{
					this.tbx_OldPassword.Text = "";
					this.tbx_NewPassword.Text = "";
					MessageBox.Show(Language.GetString(55), "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				}
				else MessageBox.Show(Language.GetString(23), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
			else if (this.comboBox1.SelectedIndex == 1)
				if (Torroza.Core.Users.User.Current.ChangePswd(this.tbx_OldPassword.Text, this.tbx_NewPassword.Text, (byte)UserTypes.Inkasent))
				{
					this.tbx_OldPassword.Text = "";
					this.tbx_NewPassword.Text = "";
					MessageBox.Show(Language.GetString(55), "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
				}
				else MessageBox.Show(Language.GetString(23), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);	
		}
	}
}
