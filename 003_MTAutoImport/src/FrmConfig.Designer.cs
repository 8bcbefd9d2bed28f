namespace MTAutoImport
{
    partial class FrmConfig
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
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lvVersion = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(21, 189);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(142, 189);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lvVersion
            // 
            this.lvVersion.CheckBoxes = true;
            this.lvVersion.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            new System.Windows.Forms.ListViewItem("Std") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("FennoVel") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("AutoDown") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("ObroraMartAllUpdate") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("StdSMS") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("DRAVEZO") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("NJQuareRo") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("PelnoZo") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("Russian") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("MTStar") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("AlveDex") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("MTAutoDown") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("VALVAVIK") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("BrimeNex") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("IXLATRO") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("RaldaVan") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("BeiJingZalraTec") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("MelteRo") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("ObsaFen") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("PridaRix") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("ShenZhenBridaRa") { StateImageIndex = 0 },
            new System.Windows.Forms.ListViewItem("ObroraMartPartialUpdate") { StateImageIndex = 0 }});
            this.lvVersion.Location = new System.Drawing.Point(21, 12);
            this.lvVersion.MultiSelect = false;
            this.lvVersion.Name = "lvVersion";
            this.lvVersion.Size = new System.Drawing.Size(196, 161);
            this.lvVersion.TabIndex = 6;
            this.lvVersion.UseCompatibleStateImageBehavior = false;
            this.lvVersion.View = System.Windows.Forms.View.List;
            // 
            // FrmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 224);
            this.Controls.Add(this.lvVersion);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Version";
            this.Load += new System.EventHandler(this.FrmConfig_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ListView lvVersion;
    }
}
