namespace CyreLia
{
    partial class RestoreDL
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RestoreDL));
            this.btnNhan = new FontAwesome.Sharp.NormalButton();
            this.btnESC = new FontAwesome.Sharp.NormalButton();
            this.prbProgress = new MetroFramework.Controls.MetroProgressBar();
            this.lblRestore = new MetroFramework.Controls.MetroLabel();
            this.txtFileName = new MetroFramework.Controls.MetroTextBox();
            this.lblLine = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnNhan
            // 
            this.btnNhan.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnNhan.Enabled = false;
            this.btnNhan.Kind = FontAwesome.Sharp.ButtonKind.Yes;
            this.btnNhan.Location = new System.Drawing.Point(442, 9);
            this.btnNhan.Name = "btnNhan";
            this.btnNhan.Size = new System.Drawing.Size(32, 35);
            this.btnNhan.TabIndex = 66;
            this.btnNhan.Click += new System.EventHandler(this.btnNhan_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnESC.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.Close;
            this.btnESC.Location = new System.Drawing.Point(479, 8);
            this.btnESC.Name = "btnESC";
            this.btnESC.Size = new System.Drawing.Size(32, 35);
            this.btnESC.TabIndex = 65;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // prbProgress
            // 
            this.prbProgress.Location = new System.Drawing.Point(8, 199);
            this.prbProgress.Name = "prbProgress";
            this.prbProgress.ProgressBarStyle = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.prbProgress.Size = new System.Drawing.Size(486, 20);
            this.prbProgress.TabIndex = 67;
            this.prbProgress.Visible = false;
            // 
            // lblRestore
            // 
            this.lblRestore.AutoSize = true;
            this.lblRestore.Location = new System.Drawing.Point(37, 86);
            this.lblRestore.Name = "lblRestore";
            this.lblRestore.Size = new System.Drawing.Size(78, 19);
            this.lblRestore.TabIndex = 69;
            this.lblRestore.Text = "File sao lưu:";
            // 
            // txtFileName
            // 
            // 
            // 
            // 
            this.txtFileName.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtFileName.CustomButton.Location = new System.Drawing.Point(399, 1);
            this.txtFileName.CustomButton.Name = "";
            this.txtFileName.CustomButton.Size = new System.Drawing.Size(23, 23);
            this.txtFileName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtFileName.CustomButton.TabIndex = 1;
            this.txtFileName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtFileName.CustomButton.UseSelectable = true;
            this.txtFileName.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtFileName.Lines = new string[0];
            this.txtFileName.Location = new System.Drawing.Point(40, 115);
            this.txtFileName.MaxLength = 32767;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.PasswordChar = '\0';
            this.txtFileName.WaterMark = "Chọn file sao lưu";
            this.txtFileName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtFileName.SelectedText = "";
            this.txtFileName.SelectionLength = 0;
            this.txtFileName.SelectionStart = 0;
            this.txtFileName.ShortcutsEnabled = true;
            this.txtFileName.ShowButton = true;
            this.txtFileName.Size = new System.Drawing.Size(423, 25);
            this.txtFileName.TabIndex = 68;
            this.txtFileName.UseSelectable = true;
            this.txtFileName.WaterMark = "Chọn file sao lưu";
            this.txtFileName.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtFileName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-33, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(582, 1);
            this.lblLine.TabIndex = 70;
            // 
            // Restore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 232);
            this.ControlBox = false;
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.lblRestore);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.prbProgress);
            this.Controls.Add(this.btnNhan);
            this.Controls.Add(this.btnESC);
            this.KeyPreview = true;
            this.Name = "RestoreDL";
            this.Text = "Phục Hồi Dữ Liệu";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Restore_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FontAwesome.Sharp.NormalButton btnNhan;
        private FontAwesome.Sharp.NormalButton btnESC;
        private MetroFramework.Controls.MetroProgressBar prbProgress;
        private MetroFramework.Controls.MetroLabel lblRestore;
        private MetroFramework.Controls.MetroTextBox txtFileName;
        public System.Windows.Forms.Label lblLine;
    }
}
