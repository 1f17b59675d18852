namespace EvteRo.PosOmni.Haravan {
    public partial class HaravanConfigView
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
            this.btnHaravanGetOrders = new MetroFramework.Controls.MetroLink();
            this.togHaravanConnectionStatus = new MetroFramework.Controls.Toggle();
            this.btnHaravanSave = new MetroFramework.Controls.MetroLink();
            this.togHaravanEnabled = new MetroFramework.Controls.Toggle();
            this.lblHaravanConnectionStatus = new System.Windows.Forms.Label();
            this.lblHaravanEnabled = new System.Windows.Forms.Label();
            this.btnHaravanTestConnection = new MetroFramework.Controls.MetroLink();
            this.txtHaravanApiKey = new PrineVo.SydaraTextBox();
            this.btnHaravanOpenAuthLink = new MetroFramework.Controls.MetroLink();
            this.txtHaravanPassword = new PrineVo.SydaraTextBox();
            this.txtHaravanShop = new PrineVo.SydaraTextBox();
            this.txtHaravanName = new PrineVo.SydaraTextBox();
            this.SuspendLayout();
            // 
            // btnHaravanGetOrders
            // 
            this.btnHaravanGetOrders.DisplayFocus = true;
            this.btnHaravanGetOrders.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHaravanGetOrders.ImageSize = 32;
            this.btnHaravanGetOrders.Location = new System.Drawing.Point(325, 175);
            this.btnHaravanGetOrders.Name = "btnHaravanGetOrders";
            this.btnHaravanGetOrders.Size = new System.Drawing.Size(106, 23);
            this.btnHaravanGetOrders.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnHaravanGetOrders.TabIndex = 38;
            this.btnHaravanGetOrders.Text = "Lấy đơn hàng";
            this.btnHaravanGetOrders.UseSelectable = true;
            this.btnHaravanGetOrders.UseStyleColors = true;
            this.btnHaravanGetOrders.Click += new System.EventHandler(this.BtnHaravanGetOrders_Click);
            // 
            // togHaravanConnectionStatus
            // 
            this.togHaravanConnectionStatus.BackColor = System.Drawing.Color.Transparent;
            this.togHaravanConnectionStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togHaravanConnectionStatus.Enabled = false;
            this.togHaravanConnectionStatus.Location = new System.Drawing.Point(532, 44);
            this.togHaravanConnectionStatus.Name = "togHaravanConnectionStatus";
            this.togHaravanConnectionStatus.Size = new System.Drawing.Size(46, 22);
            this.togHaravanConnectionStatus.TabIndex = 37;
            this.togHaravanConnectionStatus.Text = "metroSetSwitch1";
            // 
            // btnHaravanSave
            // 
            this.btnHaravanSave.DisplayFocus = true;
            this.btnHaravanSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHaravanSave.ImageSize = 32;
            this.btnHaravanSave.Location = new System.Drawing.Point(226, 175);
            this.btnHaravanSave.Name = "btnHaravanSave";
            this.btnHaravanSave.Size = new System.Drawing.Size(78, 23);
            this.btnHaravanSave.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnHaravanSave.TabIndex = 32;
            this.btnHaravanSave.Text = "Lưu thiết lập";
            this.btnHaravanSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHaravanSave.UseSelectable = true;
            this.btnHaravanSave.UseStyleColors = true;
            this.btnHaravanSave.Click += new System.EventHandler(this.BtnHaravanSave_Click);
            // 
            // togHaravanEnabled
            // 
            this.togHaravanEnabled.BackColor = System.Drawing.Color.Transparent;
            this.togHaravanEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togHaravanEnabled.Location = new System.Drawing.Point(103, 44);
            this.togHaravanEnabled.Name = "togHaravanEnabled";
            this.togHaravanEnabled.Size = new System.Drawing.Size(46, 22);
            this.togHaravanEnabled.TabIndex = 36;
            this.togHaravanEnabled.Text = "metroSetSwitch1";
            this.togHaravanEnabled.CheckedChanged += new System.EventHandler(this.TogHaravanEnabled_CheckedChanged);
            // 
            // lblHaravanConnectionStatus
            // 
            this.lblHaravanConnectionStatus.AutoSize = true;
            this.lblHaravanConnectionStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblHaravanConnectionStatus.Location = new System.Drawing.Point(442, 48);
            this.lblHaravanConnectionStatus.Name = "lblHaravanConnectionStatus";
            this.lblHaravanConnectionStatus.Size = new System.Drawing.Size(90, 13);
            this.lblHaravanConnectionStatus.TabIndex = 35;
            this.lblHaravanConnectionStatus.Text = "Trạng thái kết nối";
            // 
            // lblHaravanEnabled
            // 
            this.lblHaravanEnabled.AutoSize = true;
            this.lblHaravanEnabled.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblHaravanEnabled.Location = new System.Drawing.Point(19, 47);
            this.lblHaravanEnabled.Name = "lblHaravanEnabled";
            this.lblHaravanEnabled.Size = new System.Drawing.Size(53, 13);
            this.lblHaravanEnabled.TabIndex = 34;
            this.lblHaravanEnabled.Text = "Cho phép";
            // 
            // btnHaravanTestConnection
            // 
            this.btnHaravanTestConnection.DisplayFocus = true;
            this.btnHaravanTestConnection.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHaravanTestConnection.ImageSize = 32;
            this.btnHaravanTestConnection.Location = new System.Drawing.Point(103, 175);
            this.btnHaravanTestConnection.Name = "btnHaravanTestConnection";
            this.btnHaravanTestConnection.Size = new System.Drawing.Size(106, 23);
            this.btnHaravanTestConnection.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnHaravanTestConnection.TabIndex = 33;
            this.btnHaravanTestConnection.Text = "Kiểm tra kết nối";
            this.btnHaravanTestConnection.UseSelectable = true;
            this.btnHaravanTestConnection.UseStyleColors = true;
            this.btnHaravanTestConnection.Click += new System.EventHandler(this.BtnHaravanTestConnection_Click);
            // 
            // txtHaravanApiKey
            // 
            this.txtHaravanApiKey.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHaravanApiKey.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanApiKey.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHaravanApiKey.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtHaravanApiKey.Label = "API key";
            this.txtHaravanApiKey.aaLabelWidth = 90;
            this.txtHaravanApiKey.aaMaxLength = 32767;
            this.txtHaravanApiKey.aaMultiline = false;
            this.txtHaravanApiKey.aaNegative = true;
            this.txtHaravanApiKey.AllowEdit = true;
            this.txtHaravanApiKey.aaSelectAllFocus = false;
            this.txtHaravanApiKey.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHaravanApiKey.aaVisibleText = true;
            this.txtHaravanApiKey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHaravanApiKey.BackColor = System.Drawing.Color.White;
            this.txtHaravanApiKey.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanApiKey.IntValue = 0;
            this.txtHaravanApiKey.Label = "API key";
            this.txtHaravanApiKey.Location = new System.Drawing.Point(14, 98);
            this.txtHaravanApiKey.Name = "txtHaravanApiKey";
            this.txtHaravanApiKey.AllowEdit = true;
            this.txtHaravanApiKey.Size = new System.Drawing.Size(417, 24);
            this.txtHaravanApiKey.TabIndex = 31;
            // 
            // btnHaravanOpenAuthLink
            // 
            this.btnHaravanOpenAuthLink.Location = new System.Drawing.Point(436, 98);
            this.btnHaravanOpenAuthLink.Name = "btnHaravanOpenAuthLink";
            this.btnHaravanOpenAuthLink.Size = new System.Drawing.Size(154, 23);
            this.btnHaravanOpenAuthLink.Style = MetroFramework.MetroColorStyle.Green;
            this.btnHaravanOpenAuthLink.TabIndex = 30;
            this.btnHaravanOpenAuthLink.Text = "Click để lấy API key";
            this.btnHaravanOpenAuthLink.UseSelectable = true;
            this.btnHaravanOpenAuthLink.UseStyleColors = true;
            this.btnHaravanOpenAuthLink.Click += new System.EventHandler(this.BtnHaravanOpenAuthLink_Click);
            // 
            // txtHaravanPassword
            // 
            this.txtHaravanPassword.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHaravanPassword.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanPassword.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHaravanPassword.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtHaravanPassword.Label = "Password";
            this.txtHaravanPassword.aaLabelWidth = 90;
            this.txtHaravanPassword.aaMaxLength = 32767;
            this.txtHaravanPassword.aaMultiline = false;
            this.txtHaravanPassword.aaNegative = true;
            this.txtHaravanPassword.AllowEdit = true;
            this.txtHaravanPassword.aaSelectAllFocus = false;
            this.txtHaravanPassword.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHaravanPassword.aaVisibleText = true;
            this.txtHaravanPassword.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHaravanPassword.BackColor = System.Drawing.Color.White;
            this.txtHaravanPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanPassword.IntValue = 0;
            this.txtHaravanPassword.Label = "Password";
            this.txtHaravanPassword.Location = new System.Drawing.Point(14, 127);
            this.txtHaravanPassword.Name = "txtHaravanPassword";
            this.txtHaravanPassword.AllowEdit = true;
            this.txtHaravanPassword.Size = new System.Drawing.Size(417, 24);
            this.txtHaravanPassword.TabIndex = 39;
            // 
            // txtHaravanShop
            // 
            this.txtHaravanShop.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHaravanShop.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanShop.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHaravanShop.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtHaravanShop.Label = "Tên shop";
            this.txtHaravanShop.aaLabelWidth = 90;
            this.txtHaravanShop.aaMaxLength = 32767;
            this.txtHaravanShop.aaMultiline = false;
            this.txtHaravanShop.aaNegative = true;
            this.txtHaravanShop.AllowEdit = true;
            this.txtHaravanShop.aaSelectAllFocus = false;
            this.txtHaravanShop.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHaravanShop.aaVisibleText = true;
            this.txtHaravanShop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHaravanShop.BackColor = System.Drawing.Color.White;
            this.txtHaravanShop.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanShop.IntValue = 0;
            this.txtHaravanShop.Label = "Tên shop";
            this.txtHaravanShop.Location = new System.Drawing.Point(14, 69);
            this.txtHaravanShop.Name = "txtHaravanShop";
            this.txtHaravanShop.AllowEdit = true;
            this.txtHaravanShop.Size = new System.Drawing.Size(417, 24);
            this.txtHaravanShop.TabIndex = 40;
            // 
            // txtHaravanName
            // 
            this.txtHaravanName.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHaravanName.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHaravanName.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtHaravanName.Label = "Tên";
            this.txtHaravanName.aaLabelWidth = 90;
            this.txtHaravanName.aaMaxLength = 32767;
            this.txtHaravanName.aaMultiline = false;
            this.txtHaravanName.aaNegative = true;
            this.txtHaravanName.AllowEdit = true;
            this.txtHaravanName.aaSelectAllFocus = false;
            this.txtHaravanName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHaravanName.aaVisibleText = true;
            this.txtHaravanName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHaravanName.BackColor = System.Drawing.Color.White;
            this.txtHaravanName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point,((byte)(163)));
            this.txtHaravanName.IntValue = 0;
            this.txtHaravanName.Label = "Tên";
            this.txtHaravanName.Location = new System.Drawing.Point(13, 14);
            this.txtHaravanName.Name = "txtHaravanName";
            this.txtHaravanName.AllowEdit = true;
            this.txtHaravanName.Size = new System.Drawing.Size(417, 24);
            this.txtHaravanName.TabIndex = 41;
            // 
            // HaravanConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtHaravanName);
            this.Controls.Add(this.txtHaravanShop);
            this.Controls.Add(this.txtHaravanPassword);
            this.Controls.Add(this.btnHaravanGetOrders);
            this.Controls.Add(this.togHaravanConnectionStatus);
            this.Controls.Add(this.btnHaravanSave);
            this.Controls.Add(this.togHaravanEnabled);
            this.Controls.Add(this.lblHaravanConnectionStatus);
            this.Controls.Add(this.lblHaravanEnabled);
            this.Controls.Add(this.btnHaravanTestConnection);
            this.Controls.Add(this.txtHaravanApiKey);
            this.Controls.Add(this.btnHaravanOpenAuthLink);
            this.Name = "HaravanConfigView";
            this.Size = new System.Drawing.Size(615, 356);
            this.Load += new System.EventHandler(this.OmniHaravanConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MetroFramework.Controls.MetroLink btnHaravanGetOrders;
        private MetroFramework.Controls.Toggle togHaravanConnectionStatus;
        private MetroFramework.Controls.MetroLink btnHaravanSave;
        private MetroFramework.Controls.Toggle togHaravanEnabled;
        private System.Windows.Forms.Label lblHaravanConnectionStatus;
        private System.Windows.Forms.Label lblHaravanEnabled;
        private MetroFramework.Controls.MetroLink btnHaravanTestConnection;
        private PrineVo.SydaraTextBox txtHaravanApiKey;
        private MetroFramework.Controls.MetroLink btnHaravanOpenAuthLink;
        private PrineVo.SydaraTextBox txtHaravanPassword;
        private PrineVo.SydaraTextBox txtHaravanShop;
        private PrineVo.SydaraTextBox txtHaravanName;
    }
}
