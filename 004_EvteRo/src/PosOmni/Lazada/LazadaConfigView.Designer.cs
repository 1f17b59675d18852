namespace EvteRo.PosOmni.Lazada
{
    partial class LazadaConfigView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLazadaGetOrders = new MetroFramework.Controls.MetroLink();
            this.togLazadaConnectionStatus = new MetroFramework.Controls.Toggle();
            this.btnLazadaSave = new MetroFramework.Controls.MetroLink();
            this.togLazadaEnabled = new MetroFramework.Controls.Toggle();
            this.lblLazadaConnectionStatus = new System.Windows.Forms.Label();
            this.lblLazadaEnabled = new System.Windows.Forms.Label();
            this.btnLazadaTestConnection = new MetroFramework.Controls.MetroLink();
            this.txtLazadaAuthCode = new PrineVo.SydaraTextBox();
            this.btnLazadaOpenAuthLink = new MetroFramework.Controls.MetroLink();
            this.txtLazadaName = new PrineVo.SydaraTextBox();
            this.SuspendLayout();
            // 
            // btnLazadaGetOrders
            // 
            this.btnLazadaGetOrders.DisplayFocus = true;
            this.btnLazadaGetOrders.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLazadaGetOrders.ImageSize = 32;
            this.btnLazadaGetOrders.Location = new System.Drawing.Point(332, 108);
            this.btnLazadaGetOrders.Name = "btnLazadaGetOrders";
            this.btnLazadaGetOrders.Size = new System.Drawing.Size(106, 23);
            this.btnLazadaGetOrders.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnLazadaGetOrders.TabIndex = 29;
            this.btnLazadaGetOrders.Text = "Lấy đơn hàng";
            this.btnLazadaGetOrders.UseSelectable = true;
            this.btnLazadaGetOrders.UseStyleColors = true;
            this.btnLazadaGetOrders.Click += new System.EventHandler(this.BtnLazadaGetOrders_Click);
            // 
            // togLazadaConnectionStatus
            // 
            this.togLazadaConnectionStatus.BackColor = System.Drawing.Color.Transparent;
            this.togLazadaConnectionStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togLazadaConnectionStatus.Enabled = false;
            this.togLazadaConnectionStatus.Location = new System.Drawing.Point(549, 50);
            this.togLazadaConnectionStatus.Name = "togLazadaConnectionStatus";
            this.togLazadaConnectionStatus.Size = new System.Drawing.Size(46, 22);
            this.togLazadaConnectionStatus.TabIndex = 28;
            this.togLazadaConnectionStatus.Text = "metroSetSwitch1";
            // 
            // btnLazadaSave
            // 
            this.btnLazadaSave.DisplayFocus = true;
            this.btnLazadaSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLazadaSave.ImageSize = 32;
            this.btnLazadaSave.Location = new System.Drawing.Point(233, 108);
            this.btnLazadaSave.Name = "btnLazadaSave";
            this.btnLazadaSave.Size = new System.Drawing.Size(78, 23);
            this.btnLazadaSave.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnLazadaSave.TabIndex = 23;
            this.btnLazadaSave.Text = "Lưu thiết lập";
            this.btnLazadaSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLazadaSave.UseSelectable = true;
            this.btnLazadaSave.UseStyleColors = true;
            this.btnLazadaSave.Click += new System.EventHandler(this.BtnLazadaSave_Click);
            // 
            // togLazadaEnabled
            // 
            this.togLazadaEnabled.BackColor = System.Drawing.Color.Transparent;
            this.togLazadaEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togLazadaEnabled.Location = new System.Drawing.Point(110, 50);
            this.togLazadaEnabled.Name = "togLazadaEnabled";
            this.togLazadaEnabled.Size = new System.Drawing.Size(46, 22);
            this.togLazadaEnabled.TabIndex = 27;
            this.togLazadaEnabled.Text = "metroSetSwitch1";
            this.togLazadaEnabled.CheckedChanged += new System.EventHandler(this.TogLazadaEnabled_CheckedChanged);
            // 
            // lblLazadaConnectionStatus
            // 
            this.lblLazadaConnectionStatus.AutoSize = true;
            this.lblLazadaConnectionStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblLazadaConnectionStatus.Location = new System.Drawing.Point(453, 54);
            this.lblLazadaConnectionStatus.Name = "lblLazadaConnectionStatus";
            this.lblLazadaConnectionStatus.Size = new System.Drawing.Size(90, 13);
            this.lblLazadaConnectionStatus.TabIndex = 26;
            this.lblLazadaConnectionStatus.Text = "Trạng thái kết nối";
            // 
            // lblLazadaEnabled
            // 
            this.lblLazadaEnabled.AutoSize = true;
            this.lblLazadaEnabled.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblLazadaEnabled.Location = new System.Drawing.Point(26, 53);
            this.lblLazadaEnabled.Name = "lblLazadaEnabled";
            this.lblLazadaEnabled.Size = new System.Drawing.Size(53, 13);
            this.lblLazadaEnabled.TabIndex = 25;
            this.lblLazadaEnabled.Text = "Cho phép";
            // 
            // btnLazadaTestConnection
            // 
            this.btnLazadaTestConnection.DisplayFocus = true;
            this.btnLazadaTestConnection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLazadaTestConnection.ImageSize = 32;
            this.btnLazadaTestConnection.Location = new System.Drawing.Point(110, 108);
            this.btnLazadaTestConnection.Name = "btnLazadaTestConnection";
            this.btnLazadaTestConnection.Size = new System.Drawing.Size(106, 23);
            this.btnLazadaTestConnection.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnLazadaTestConnection.TabIndex = 24;
            this.btnLazadaTestConnection.Text = "Kiểm tra kết nối";
            this.btnLazadaTestConnection.UseSelectable = true;
            this.btnLazadaTestConnection.UseStyleColors = true;
            this.btnLazadaTestConnection.Click += new System.EventHandler(this.BtnLazadaTestConnection_Click);
            // 
            // txtLazadaAuthCode
            // 
            this.txtLazadaAuthCode.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLazadaAuthCode.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtLazadaAuthCode.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLazadaAuthCode.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtLazadaAuthCode.Label = "Mã xác thực";
            this.txtLazadaAuthCode.aaLabelWidth = 90;
            this.txtLazadaAuthCode.aaMaxLength = 32767;
            this.txtLazadaAuthCode.aaMultiline = false;
            this.txtLazadaAuthCode.aaNegative = true;
            this.txtLazadaAuthCode.AllowEdit = true;
            this.txtLazadaAuthCode.aaSelectAllFocus = false;
            this.txtLazadaAuthCode.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLazadaAuthCode.aaVisibleText = true;
            this.txtLazadaAuthCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLazadaAuthCode.BackColor = System.Drawing.Color.White;
            this.txtLazadaAuthCode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtLazadaAuthCode.IntValue = 0;
            this.txtLazadaAuthCode.Label = "Mã xác thực";
            this.txtLazadaAuthCode.Location = new System.Drawing.Point(20, 78);
            this.txtLazadaAuthCode.Name = "txtLazadaAuthCode";
            this.txtLazadaAuthCode.AllowEdit = true;
            this.txtLazadaAuthCode.Size = new System.Drawing.Size(417, 24);
            this.txtLazadaAuthCode.TabIndex = 22;
            // 
            // btnLazadaOpenAuthLink
            // 
            this.btnLazadaOpenAuthLink.Location = new System.Drawing.Point(443, 79);
            this.btnLazadaOpenAuthLink.Name = "btnLazadaOpenAuthLink";
            this.btnLazadaOpenAuthLink.Size = new System.Drawing.Size(154, 23);
            this.btnLazadaOpenAuthLink.Style = MetroFramework.MetroColorStyle.Green;
            this.btnLazadaOpenAuthLink.TabIndex = 21;
            this.btnLazadaOpenAuthLink.Text = "Click để lấy mã xác thực";
            this.btnLazadaOpenAuthLink.UseSelectable = true;
            this.btnLazadaOpenAuthLink.UseStyleColors = true;
            this.btnLazadaOpenAuthLink.Click += new System.EventHandler(this.BtnLazadaOpenAuthLink_Click);
            // 
            // txtLazadaName
            // 
            this.txtLazadaName.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLazadaName.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtLazadaName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLazadaName.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtLazadaName.Label = "Tên";
            this.txtLazadaName.aaLabelWidth = 90;
            this.txtLazadaName.aaMaxLength = 32767;
            this.txtLazadaName.aaMultiline = false;
            this.txtLazadaName.aaNegative = true;
            this.txtLazadaName.AllowEdit = true;
            this.txtLazadaName.aaSelectAllFocus = false;
            this.txtLazadaName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLazadaName.aaVisibleText = true;
            this.txtLazadaName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLazadaName.BackColor = System.Drawing.Color.White;
            this.txtLazadaName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtLazadaName.IntValue = 0;
            this.txtLazadaName.Label = "Tên";
            this.txtLazadaName.Location = new System.Drawing.Point(21, 20);
            this.txtLazadaName.Name = "txtLazadaName";
            this.txtLazadaName.AllowEdit = true;
            this.txtLazadaName.Size = new System.Drawing.Size(417, 24);
            this.txtLazadaName.TabIndex = 30;
            // 
            // LazadaConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtLazadaName);
            this.Controls.Add(this.btnLazadaGetOrders);
            this.Controls.Add(this.togLazadaConnectionStatus);
            this.Controls.Add(this.btnLazadaSave);
            this.Controls.Add(this.togLazadaEnabled);
            this.Controls.Add(this.lblLazadaConnectionStatus);
            this.Controls.Add(this.lblLazadaEnabled);
            this.Controls.Add(this.btnLazadaTestConnection);
            this.Controls.Add(this.txtLazadaAuthCode);
            this.Controls.Add(this.btnLazadaOpenAuthLink);
            this.Name = "LazadaConfigView";
            this.Size = new System.Drawing.Size(656, 327);
            this.Load += new System.EventHandler(this.OmniLazadaConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private MetroFramework.Controls.MetroLink btnLazadaGetOrders;
        private MetroFramework.Controls.Toggle togLazadaConnectionStatus;
        private MetroFramework.Controls.MetroLink btnLazadaSave;
        private MetroFramework.Controls.Toggle togLazadaEnabled;
        private System.Windows.Forms.Label lblLazadaConnectionStatus;
        private System.Windows.Forms.Label lblLazadaEnabled;
        private MetroFramework.Controls.MetroLink btnLazadaTestConnection;
        private PrineVo.SydaraTextBox txtLazadaAuthCode;
        private MetroFramework.Controls.MetroLink btnLazadaOpenAuthLink;
        private PrineVo.SydaraTextBox txtLazadaName;
    }
}
