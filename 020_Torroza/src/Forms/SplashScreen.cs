/*
 * Shows a borderless startup form that checks the database on a worker thread and then closes
 * itself. Load starts CheckDatabase on a new thread, and every control change from that thread
 * goes through Invoke, which runs the lambda on the UI thread and waits for it. Meanwhile timer1
 * moves the bar one step per second toward 20. A failed version check sets HasErrors, shows a
 * warning and closes.
 */
using System.Windows.Forms;
using Torroza.Controls;
using Torroza.Core.Languages;
using Torroza.Terminals.WindowsMobile.Database;
using Torroza.Core.Managers;
using System.Reflection;

namespace Torroza.Forms
{
	public partial class SplashScreen : NonFullscreenForm
	{
		/// <summary>
		/// Set to true only by a failed version check, and before the form closes, so it can be
		/// read once the form is gone.
		/// </summary>
		public bool HasErrors { get; set; }

		public SplashScreen()
		{
			InitializeComponent();

			this.label_SprawdzanieBazy.Text = Language.GetString(275);
			this.label_Inicjalizacja.Text = Language.GetString(276);
			this.label_ProszeCzekac.Text = Language.GetString(277);

			this.ShowTitle = false;

            this.HasErrors = false;
		}

        private void SplashScreen_Load(object sender, System.EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(CheckDatabase);
            thread.Start();
        }

		private void CheckDatabase()
		{
            // A trailing " ..." marks the step in progress; later lambdas strip it with Replace
            // when the step ends.
            this.Invoke(new System.Threading.ThreadStart(() => { this.label_SprawdzanieBazy.Text += " ..."; }));

			// The database is opened with the running assembly's version and disposed only after
			// DataInitialization, including its one-second pause, has returned.
			using (Database db = new Database(FileManager.Current.DatabaseFilePath, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version))
			{
                if (db.DatabaseIsSupportVersion)
				{
                    this.Invoke(new System.Threading.ThreadStart(() =>
                    {
                        this.label_SprawdzanieBazy.Text = this.label_SprawdzanieBazy.Text.Replace(" ...", "");
                        this.label_Inicjalizacja.Text += " ...";

                        // The check label's current font passes to the initialization label, and
                        // the check label drops to regular Tahoma 8; DataInitialization later
                        // gives that regular font to the initialization label too.
                        this.label_Inicjalizacja.Font = this.label_SprawdzanieBazy.Font;
                        this.label_SprawdzanieBazy.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);

                        pictureBox_SprawdzanieBazyDanych.Image = Torroza.Properties.Resources.Verify;
                        pictureBox_SprawdzanieBazyDanych.Visible = true;

                        // Jumps to half of the Maximum of 20, whatever the timer reached; after
                        // three ticks the bar goes from 3 to 10.
                        progressBar1.Value = 10;
                    }));

                    DataInitialization();
				}
				else
				{
					this.HasErrors = true;

                    this.Invoke(new System.Threading.ThreadStart(() =>
                    {
                        this.label_SprawdzanieBazy.Text = this.label_SprawdzanieBazy.Text.Replace(" ...", "");

                        pictureBox_SprawdzanieBazyDanych.Image = Torroza.Properties.Resources.Error2;
                        pictureBox_SprawdzanieBazyDanych.Visible = true;
                    }));
					// The warning is modal, so Close is invoked only after it has been dismissed.
					MessageBox.Show(Language.GetString(37), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    this.Invoke(new System.Threading.ThreadStart(this.Close));
				}
			}
		}

        private void DataInitialization()
        {
            this.Invoke(new System.Threading.ThreadStart(() =>
            {
                timer1.Enabled = false;
                progressBar1.Value = progressBar1.Maximum;

                this.label_Inicjalizacja.Text = this.label_Inicjalizacja.Text.Replace(" ...", "");
                this.label_Inicjalizacja.Font = this.label_SprawdzanieBazy.Font;

                this.pictureBox_Inicjalizacja.Visible = true;
            }));

            // Sleeps on the worker thread, not the UI thread, so the finished state stays on
            // screen for a second before Close.
            System.Threading.Thread.Sleep(1000);

            this.Invoke(new System.Threading.ThreadStart(this.Close));
        }

		private void timer1_Tick(object sender, System.EventArgs e)
		{
            if (progressBar1.Value < progressBar1.Maximum)
                progressBar1.Value++;
		}
	}
}
