namespace PreciseWind
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            this.windpbx = new System.Windows.Forms.PictureBox();
            this.windlbl = new System.Windows.Forms.Label();
            this.startbtn = new System.Windows.Forms.Button();
            this.stopbtn = new System.Windows.Forms.Button();
            this.savebtn = new System.Windows.Forms.Button();
            this.settingsgrid = new System.Windows.Forms.PropertyGrid();
            this.logtxtbox = new System.Windows.Forms.TextBox();
            this.polltimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.windpbx)).BeginInit();
            this.SuspendLayout();
            // 
            // windpbx
            // 
            this.windpbx.BackColor = System.Drawing.Color.White;
            this.windpbx.Location = new System.Drawing.Point(12, 12);
            this.windpbx.Name = "windpbx";
            this.windpbx.Size = new System.Drawing.Size(300, 300);
            this.windpbx.TabStop = false;
            // 
            // windlbl
            // 
            this.windlbl.AutoSize = true;
            this.windlbl.Location = new System.Drawing.Point(12, 322);
            this.windlbl.Name = "windlbl";
            // 
            // startbtn
            // 
            this.startbtn.Location = new System.Drawing.Point(12, 350);
            this.startbtn.Name = "startbtn";
            this.startbtn.Size = new System.Drawing.Size(90, 28);
            this.startbtn.Text = "Start";
            this.startbtn.Click += new System.EventHandler(this.startbtn_Click);
            // 
            // stopbtn
            // 
            this.stopbtn.Enabled = false;
            this.stopbtn.Location = new System.Drawing.Point(108, 350);
            this.stopbtn.Name = "stopbtn";
            this.stopbtn.Size = new System.Drawing.Size(90, 28);
            this.stopbtn.Text = "Stop";
            this.stopbtn.Click += new System.EventHandler(this.stopbtn_Click);
            // 
            // savebtn
            // 
            this.savebtn.Location = new System.Drawing.Point(680, 350);
            this.savebtn.Name = "savebtn";
            this.savebtn.Size = new System.Drawing.Size(100, 28);
            this.savebtn.Text = "Save settings";
            this.savebtn.Click += new System.EventHandler(this.savebtn_Click);
            // 
            // settingsgrid
            // 
            this.settingsgrid.Location = new System.Drawing.Point(330, 12);
            this.settingsgrid.Name = "settingsgrid";
            this.settingsgrid.Size = new System.Drawing.Size(450, 330);
            // 
            // logtxtbox
            // 
            this.logtxtbox.Location = new System.Drawing.Point(12, 390);
            this.logtxtbox.Multiline = true;
            this.logtxtbox.Name = "logtxtbox";
            this.logtxtbox.ReadOnly = true;
            this.logtxtbox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logtxtbox.Size = new System.Drawing.Size(768, 160);
            // 
            // polltimer
            // 
            this.polltimer.Interval = 1000;
            this.polltimer.Tick += new System.EventHandler(this.polltimer_Tick);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(792, 562);
            this.Controls.Add(this.windpbx);
            this.Controls.Add(this.windlbl);
            this.Controls.Add(this.startbtn);
            this.Controls.Add(this.stopbtn);
            this.Controls.Add(this.savebtn);
            this.Controls.Add(this.settingsgrid);
            this.Controls.Add(this.logtxtbox);
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.windpbx)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox windpbx;
        private System.Windows.Forms.Label windlbl;
        private System.Windows.Forms.Button startbtn;
        private System.Windows.Forms.Button stopbtn;
        private System.Windows.Forms.Button savebtn;
        private System.Windows.Forms.PropertyGrid settingsgrid;
        private System.Windows.Forms.TextBox logtxtbox;
        private System.Windows.Forms.Timer polltimer;
    }
}
