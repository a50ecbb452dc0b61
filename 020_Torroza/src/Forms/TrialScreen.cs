/*
 * Runs the trial checks behind the same splash layout, closes, and leaves the outcome in three
 * error flags. Load starts InternetConnectionCheck on a worker thread. It asks VersionManager for
 * the internet time, then compares the gap between that time and the device clock, then updates
 * and checks the trial limit. Each failure sets its flag through Invoke just before Close, and
 * passing every check closes with all flags false. timer1 runs alongside and can also close the
 * form as a connection failure.
 */
using System.Windows.Forms;
using Torroza.Core.Managers;
using Torroza.Core.Languages;

namespace Torroza.Forms
{
    /// <inheritdoc />
    public partial class TrialScreen : Torroza.Controls.NonFullscreenForm
    {
        private bool _isInternetConnected;

        public TrialScreen()
        {
            InitializeComponent();

            this.label4.Text = Language.GetString(1027);
            this.label_SprawdzanieBazy.Text = Language.GetString(1028);
            this.label_Inicjalizacja.Text = Language.GetString(1029);
            this.label_ProszeCzekac.Text = Language.GetString(277);

            // Raises the designer's Maximum of 20 to 100, so at the designer's 1000 ms tick the
            // bar fills in about 100 seconds.
            this.progressBar1.Maximum = 100;

            this.ShowTitle = false;

            this.HasErrorsInternetConnection = false;
            this.HasErrorsDeviceDateTime = false;
            this.HasErrorsTrialEnd = false;
        }

        private void SplashScreen_Load(object sender, System.EventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(InternetConnectionCheck);
            thread.Start();
        }

        private void InternetConnectionCheck()
        {
            this.Invoke(new System.Threading.ThreadStart(() => { this.label_SprawdzanieBazy.Text += " ..."; }));

            if (VersionManager.CheckInternetTime())
            {
                this.Invoke(new System.Threading.ThreadStart(() =>
                {
                    this.label_SprawdzanieBazy.Text = this.label_SprawdzanieBazy.Text.Replace(" ...", "");
                    this.label_Inicjalizacja.Text += " ...";

                    this.label_Inicjalizacja.Font = this.label_SprawdzanieBazy.Font;
                    this.label_SprawdzanieBazy.Font = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);

                    this.pictureBox_SprawdzanieBazyDanych.Image = Torroza.Properties.Resources.Verify;
                    this.pictureBox_SprawdzanieBazyDanych.Visible = true;

                    this.progressBar1.Value = 10;
                }));

                // Accepts a gap of at most 24 hours either way, inclusive, so a TotalHours of -24
                // passes and 25 fails. A null difference also counts as a device date error.
                if (VersionManager.InternetDateTimeDifference.HasValue && (VersionManager.InternetDateTimeDifference.Value.TotalHours <= 24 && VersionManager.InternetDateTimeDifference.Value.TotalHours >= -24))
                {
                    // The limit is updated before it is checked. A true result closes the form
                    // with no flag set.
                    VersionManager.Current.UpdateLimitTrial();

                    if (VersionManager.Current.CheckLimitTrial())
                        this.Invoke(new System.Threading.ThreadStart(this.Close));
                    else
                        this.Invoke(new System.Threading.ThreadStart(() =>
                        {
                            this.HasErrorsTrialEnd = true;
                            this.Close();
                        }));
                }
                else
                {
                    this.Invoke(new System.Threading.ThreadStart(() =>
                    {
                        this.HasErrorsDeviceDateTime = true;
                        this.Close();
                    }));
                }
            }
            else
            {
                this.Invoke(new System.Threading.ThreadStart(() =>
                {
                    this.HasErrorsInternetConnection = true;
                    this.Close();
                }));
            }
        }

        public bool HasErrorsInternetConnection { get; private set; }
        public bool HasErrorsDeviceDateTime { get; private set; }
        public bool HasErrorsTrialEnd { get; private set; }

        protected override void OnClosed(System.EventArgs e)
        {
            // Disposing the timer stops further ticks, which would otherwise keep calling
            // timer1_Tick and Close after the form has closed.
            this.timer1.Dispose();
            base.OnClosed(e);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (progressBar1.Value < progressBar1.Maximum)
                this.progressBar1.Value++;

            // When the bar reaches 100 while _isInternetConnected is false, the form closes as a
            // connection failure, even if the worker thread has not finished.
            if (!_isInternetConnected && progressBar1.Value == progressBar1.Maximum)
            {
                this.HasErrorsInternetConnection = true;
                this.Close();
            }
        }
    }
}
