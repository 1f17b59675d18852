namespace EvteRo.PosOmni.Sendo {
    partial class SendoConfigView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btnSendoOpenAuthUrl = new MetroFramework.Controls.MetroLink();
            this.btnSendoGetOrders = new MetroFramework.Controls.MetroLink();
            this.togSendoConnectionStatus = new MetroFramework.Controls.Toggle();
            this.btnSendoSave = new MetroFramework.Controls.MetroLink();
            this.togSendoEnabled = new MetroFramework.Controls.Toggle();
            this.lblSendoConnectionStatus = new System.Windows.Forms.Label();
            this.lblSendoEnabled = new System.Windows.Forms.Label();
            this.btnSendoTest = new MetroFramework.Controls.MetroLink();
            this.txtSendoAppKey = new PrineVo.SydaraTextBox();
            this.txtHaravanName = new PrineVo.SydaraTextBox();
            this.SuspendLayout();
            // 
            // btnSendoOpenAuthUrl
            // 
            this.btnSendoOpenAuthUrl.Location = new System.Drawing.Point(446, 73);
            this.btnSendoOpenAuthUrl.Name = "btnSendoOpenAuthUrl";
            this.btnSendoOpenAuthUrl.Size = new System.Drawing.Size(154, 23);
            this.btnSendoOpenAuthUrl.Style = MetroFramework.MetroColorStyle.Green;
            this.btnSendoOpenAuthUrl.TabIndex = 30;
            this.btnSendoOpenAuthUrl.Text = "Click để lấy API key";
            this.btnSendoOpenAuthUrl.UseSelectable = true;
            this.btnSendoOpenAuthUrl.UseStyleColors = true;
            this.btnSendoOpenAuthUrl.Click += new System.EventHandler(this.BtnSendoOpenCodeUrl_Click);
            // 
            // btnSendoGetOrders
            // 
            this.btnSendoGetOrders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendoGetOrders.DisplayFocus = true;
            this.btnSendoGetOrders.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSendoGetOrders.ImageSize = 32;
            this.btnSendoGetOrders.Location = new System.Drawing.Point(324, 106);
            this.btnSendoGetOrders.Name = "btnSendoGetOrders";
            this.btnSendoGetOrders.Size = new System.Drawing.Size(106, 23);
            this.btnSendoGetOrders.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnSendoGetOrders.TabIndex = 29;
            this.btnSendoGetOrders.Text = "Lấy đơn hàng";
            this.btnSendoGetOrders.UseSelectable = true;
            this.btnSendoGetOrders.UseStyleColors = true;
            this.btnSendoGetOrders.Click += new System.EventHandler(this.BtnSendoGetOrders_Click);
            // 
            // togSendoConnectionStatus
            // 
            this.togSendoConnectionStatus.BackColor = System.Drawing.Color.Transparent;
            this.togSendoConnectionStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togSendoConnectionStatus.Enabled = false;
            this.togSendoConnectionStatus.Location = new System.Drawing.Point(542, 42);
            this.togSendoConnectionStatus.Name = "togSendoConnectionStatus";
            this.togSendoConnectionStatus.Size = new System.Drawing.Size(46, 22);
            this.togSendoConnectionStatus.TabIndex = 28;
            this.togSendoConnectionStatus.Text = "metroSetSwitch1";
            // 
            // btnSendoSave
            // 
            this.btnSendoSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendoSave.DisplayFocus = true;
            this.btnSendoSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSendoSave.ImageSize = 32;
            this.btnSendoSave.Location = new System.Drawing.Point(225, 106);
            this.btnSendoSave.Name = "btnSendoSave";
            this.btnSendoSave.Size = new System.Drawing.Size(78, 23);
            this.btnSendoSave.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnSendoSave.TabIndex = 23;
            this.btnSendoSave.Text = "Lưu thiết lập";
            this.btnSendoSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSendoSave.UseSelectable = true;
            this.btnSendoSave.UseStyleColors = true;
            this.btnSendoSave.Click += new System.EventHandler(this.BtnSendoSave_Click);
            // 
            // togSendoEnabled
            // 
            this.togSendoEnabled.BackColor = System.Drawing.Color.Transparent;
            this.togSendoEnabled.Cursor = System.Windows.Forms.Cursors.Hand;
            this.togSendoEnabled.Location = new System.Drawing.Point(103, 42);
            this.togSendoEnabled.Name = "togSendoEnabled";
            this.togSendoEnabled.Size = new System.Drawing.Size(46, 22);
            this.togSendoEnabled.TabIndex = 27;
            this.togSendoEnabled.Text = "metroSetSwitch1";
            this.togSendoEnabled.CheckedChanged += new System.EventHandler(this.TogSendoEnabled_CheckedChanged);
            // 
            // lblSendoConnectionStatus
            // 
            this.lblSendoConnectionStatus.AutoSize = true;
            this.lblSendoConnectionStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSendoConnectionStatus.Location = new System.Drawing.Point(436, 45);
            this.lblSendoConnectionStatus.Name = "lblSendoConnectionStatus";
            this.lblSendoConnectionStatus.Size = new System.Drawing.Size(90, 13);
            this.lblSendoConnectionStatus.TabIndex = 26;
            this.lblSendoConnectionStatus.Text = "Trạng thái kết nối";
            // 
            // lblSendoEnabled
            // 
            this.lblSendoEnabled.AutoSize = true;
            this.lblSendoEnabled.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblSendoEnabled.Location = new System.Drawing.Point(19, 45);
            this.lblSendoEnabled.Name = "lblSendoEnabled";
            this.lblSendoEnabled.Size = new System.Drawing.Size(53, 13);
            this.lblSendoEnabled.TabIndex = 25;
            this.lblSendoEnabled.Text = "Cho phép";
            // 
            // btnSendoTest
            // 
            this.btnSendoTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendoTest.DisplayFocus = true;
            this.btnSendoTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSendoTest.ImageSize = 32;
            this.btnSendoTest.Location = new System.Drawing.Point(102, 106);
            this.btnSendoTest.Name = "btnSendoTest";
            this.btnSendoTest.Size = new System.Drawing.Size(106, 23);
            this.btnSendoTest.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnSendoTest.TabIndex = 24;
            this.btnSendoTest.Text = "Kiểm tra kết nối";
            this.btnSendoTest.UseSelectable = true;
            this.btnSendoTest.UseStyleColors = true;
            this.btnSendoTest.Click += new System.EventHandler(this.BtnSendoTest_Click);
            // 
            // txtSendoAppKey
            // 
            this.txtSendoAppKey.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSendoAppKey.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSendoAppKey.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSendoAppKey.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtSendoAppKey.Label = "Chuỗi API key";
            this.txtSendoAppKey.aaMaxLength = 32767;
            this.txtSendoAppKey.aaMultiline = false;
            this.txtSendoAppKey.aaNegative = true;
            this.txtSendoAppKey.AllowEdit = true;
            this.txtSendoAppKey.aaSelectAllFocus = false;
            this.txtSendoAppKey.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSendoAppKey.aaVisibleText = true;
            this.txtSendoAppKey.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSendoAppKey.BackColor = System.Drawing.Color.White;
            this.txtSendoAppKey.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSendoAppKey.Location = new System.Drawing.Point(3, 73);
            this.txtSendoAppKey.Name = "txtSendoAppKey";
            this.txtSendoAppKey.Size = new System.Drawing.Size(417, 24);
            this.txtSendoAppKey.TabIndex = 22;
            // 
            // txtHaravanName
            // 
            this.txtHaravanName.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHaravanName.aaFontText = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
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
            this.txtHaravanName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtHaravanName.Location = new System.Drawing.Point(13, 6);
            this.txtHaravanName.Name = "txtHaravanName";
            this.txtHaravanName.Size = new System.Drawing.Size(417, 24);
            this.txtHaravanName.TabIndex = 42;
            // 
            // SendoConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.txtHaravanName);
            this.Controls.Add(this.btnSendoOpenAuthUrl);
            this.Controls.Add(this.btnSendoGetOrders);
            this.Controls.Add(this.togSendoConnectionStatus);
            this.Controls.Add(this.btnSendoSave);
            this.Controls.Add(this.togSendoEnabled);
            this.Controls.Add(this.lblSendoConnectionStatus);
            this.Controls.Add(this.lblSendoEnabled);
            this.Controls.Add(this.btnSendoTest);
            this.Controls.Add(this.txtSendoAppKey);
            this.Name = "SendoConfigView";
            this.Size = new System.Drawing.Size(647, 318);
            this.Load += new System.EventHandler(this.OmniSendoConfig_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private MetroFramework.Controls.MetroLink btnSendoOpenAuthUrl;
        private MetroFramework.Controls.MetroLink btnSendoGetOrders;
        private MetroFramework.Controls.Toggle togSendoConnectionStatus;
        private MetroFramework.Controls.MetroLink btnSendoSave;
        private MetroFramework.Controls.Toggle togSendoEnabled;
        private System.Windows.Forms.Label lblSendoConnectionStatus;
        private System.Windows.Forms.Label lblSendoEnabled;
        private MetroFramework.Controls.MetroLink btnSendoTest;
        private PrineVo.SydaraTextBox txtSendoAppKey;
        private PrineVo.SydaraTextBox txtHaravanName;
    }
}
