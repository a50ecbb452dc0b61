namespace Torroza.Forms
{
    partial class SplashScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.pictureBox_SprawdzanieBazyDanych = new System.Windows.Forms.PictureBox();
            this.pictureBox_Inicjalizacja = new System.Windows.Forms.PictureBox();
            this.label_Inicjalizacja = new System.Windows.Forms.Label();
            this.label_SprawdzanieBazy = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label_ProszeCzekac = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pictureBox_SprawdzanieBazyDanych
            // 
            resources.ApplyResources(this.pictureBox_SprawdzanieBazyDanych, "pictureBox_SprawdzanieBazyDanych");
            this.pictureBox_SprawdzanieBazyDanych.Name = "pictureBox_SprawdzanieBazyDanych";
            // 
            // pictureBox_Inicjalizacja
            // 
            resources.ApplyResources(this.pictureBox_Inicjalizacja, "pictureBox_Inicjalizacja");
            this.pictureBox_Inicjalizacja.Name = "pictureBox_Inicjalizacja";
            // 
            // label_Inicjalizacja
            // 
            resources.ApplyResources(this.label_Inicjalizacja, "label_Inicjalizacja");
            this.label_Inicjalizacja.Name = "label_Inicjalizacja";
            // 
            // label_SprawdzanieBazy
            // 
            resources.ApplyResources(this.label_SprawdzanieBazy, "label_SprawdzanieBazy");
            this.label_SprawdzanieBazy.Name = "label_SprawdzanieBazy";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label_ProszeCzekac
            // 
            resources.ApplyResources(this.label_ProszeCzekac, "label_ProszeCzekac");
            this.label_ProszeCzekac.ForeColor = System.Drawing.Color.Maroon;
            this.label_ProszeCzekac.Name = "label_ProszeCzekac";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Maximum = 20;
            this.progressBar1.Name = "progressBar1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // $this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CenterFormOnScreen = true;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_SprawdzanieBazyDanych);
            this.Controls.Add(this.pictureBox_Inicjalizacja);
            this.Controls.Add(this.label_Inicjalizacja);
            this.Controls.Add(this.label_SprawdzanieBazy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label_ProszeCzekac);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_SprawdzanieBazyDanych;
        private System.Windows.Forms.PictureBox pictureBox_Inicjalizacja;
        private System.Windows.Forms.Label label_Inicjalizacja;
        private System.Windows.Forms.Label label_SprawdzanieBazy;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label_ProszeCzekac;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;
    }
}
