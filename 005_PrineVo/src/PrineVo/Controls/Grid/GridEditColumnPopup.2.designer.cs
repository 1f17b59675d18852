namespace PrineVo.Controls.Grid {
    partial class GridEditColumnPopup {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private FlatLabel flatLabel1;
        private MetroFramework.Controls.MetroTextBox txtColName;
        private MetroFramework.Controls.MetroTextBox txtCaption;
        private FlatLabel flatLabel2;
        private MetroFramework.Controls.MetroTextBox txtFormat;
        private FlatLabel lblFormat;
        private FontAwesome.Sharp.NormalButton btnLuu;
        private System.Windows.Forms.NumericUpDown numWidth;
        private FlatLabel flatLabel3;
        private FlatLabel flatLabel4;
        private FlatLabel flatLabel5;
        private MetroFramework.Controls.Toggle togVisible;
        private MetroFramework.Controls.Toggle togAllowEdit;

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
            flatLabel1 = new FlatLabel();
            txtColName = new MetroFramework.Controls.MetroTextBox();
            txtCaption = new MetroFramework.Controls.MetroTextBox();
            flatLabel2 = new FlatLabel();
            txtFormat = new MetroFramework.Controls.MetroTextBox();
            lblFormat = new FlatLabel();
            btnLuu = new FontAwesome.Sharp.NormalButton();
            flatLabel3 = new FlatLabel();
            flatLabel4 = new FlatLabel();
            flatLabel5 = new FlatLabel();
            togVisible = new MetroFramework.Controls.Toggle();
            togAllowEdit = new MetroFramework.Controls.Toggle();
            numWidth = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)numWidth).BeginInit();
            SuspendLayout();
            // 
            // flatLabel1
            // 
            flatLabel1.AutoSize = true;
            flatLabel1.Cursor = System.Windows.Forms.Cursors.Arrow;
            flatLabel1.FlatLabelStyle = FlatLabelStyles.Normal;
            flatLabel1.FlatLinkable = false;
            flatLabel1.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            flatLabel1.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            flatLabel1.Location = new System.Drawing.Point(24, 28);
            flatLabel1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            flatLabel1.Name = "flatLabel1";
            flatLabel1.Size = new System.Drawing.Size(30, 16);
            flatLabel1.TabIndex = 0;
            flatLabel1.Text = "Cột";
            // 
            // txtColName
            // 
            txtColName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtColName.CustomButton.Image = null;
            txtColName.CustomButton.Location = new System.Drawing.Point(305, 2);
            txtColName.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtColName.CustomButton.Name = "";
            txtColName.CustomButton.Size = new System.Drawing.Size(31, 31);
            txtColName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtColName.CustomButton.TabIndex = 1;
            txtColName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtColName.CustomButton.UseSelectable = true;
            txtColName.CustomButton.Visible = false;
            txtColName.FontWeight = MetroFramework.MetroTextBoxWeight.Light;
            txtColName.Lines = new string[] { "Tên trường" };
            txtColName.Location = new System.Drawing.Point(104, 17);
            txtColName.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtColName.MaxLength = 32767;
            txtColName.Name = "txtColName";
            txtColName.PasswordChar = '\0';
            txtColName.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtColName.SelectedText = "";
            txtColName.SelectionLength = 0;
            txtColName.SelectionStart = 0;
            txtColName.ShortcutsEnabled = true;
            txtColName.Size = new System.Drawing.Size(339, 36);
            txtColName.TabIndex = 1;
            txtColName.Text = "Tên trường";
            txtColName.UseSelectable = true;
            txtColName.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtColName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // txtCaption
            // 
            txtCaption.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtCaption.CustomButton.Image = null;
            txtCaption.CustomButton.Location = new System.Drawing.Point(305, 2);
            txtCaption.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtCaption.CustomButton.Name = "";
            txtCaption.CustomButton.Size = new System.Drawing.Size(31, 31);
            txtCaption.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtCaption.CustomButton.TabIndex = 1;
            txtCaption.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtCaption.CustomButton.UseSelectable = true;
            txtCaption.CustomButton.Visible = false;
            txtCaption.Lines = new string[0];
            txtCaption.Location = new System.Drawing.Point(104, 63);
            txtCaption.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtCaption.MaxLength = 32767;
            txtCaption.Name = "txtCaption";
            txtCaption.PasswordChar = '\0';
            txtCaption.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtCaption.SelectedText = "";
            txtCaption.SelectionLength = 0;
            txtCaption.SelectionStart = 0;
            txtCaption.ShortcutsEnabled = true;
            txtCaption.Size = new System.Drawing.Size(339, 36);
            txtCaption.TabIndex = 3;
            txtCaption.UseSelectable = true;
            txtCaption.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtCaption.WaterMarkFont = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // flatLabel2
            // 
            flatLabel2.AutoSize = true;
            flatLabel2.Cursor = System.Windows.Forms.Cursors.Arrow;
            flatLabel2.FlatLabelStyle = FlatLabelStyles.Normal;
            flatLabel2.FlatLinkable = false;
            flatLabel2.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            flatLabel2.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            flatLabel2.Location = new System.Drawing.Point(21, 71);
            flatLabel2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            flatLabel2.Name = "flatLabel2";
            flatLabel2.Size = new System.Drawing.Size(32, 16);
            flatLabel2.TabIndex = 2;
            flatLabel2.Text = "Tên";
            // 
            // txtFormat
            // 
            txtFormat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtFormat.CustomButton.Image = null;
            txtFormat.CustomButton.Location = new System.Drawing.Point(305, 2);
            txtFormat.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtFormat.CustomButton.Name = "";
            txtFormat.CustomButton.Size = new System.Drawing.Size(31, 31);
            txtFormat.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtFormat.CustomButton.TabIndex = 1;
            txtFormat.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtFormat.CustomButton.UseSelectable = true;
            txtFormat.CustomButton.Visible = false;
            txtFormat.Lines = new string[0];
            txtFormat.Location = new System.Drawing.Point(104, 107);
            txtFormat.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            txtFormat.MaxLength = 32767;
            txtFormat.Name = "txtFormat";
            txtFormat.PasswordChar = '\0';
            txtFormat.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtFormat.SelectedText = "";
            txtFormat.SelectionLength = 0;
            txtFormat.SelectionStart = 0;
            txtFormat.ShortcutsEnabled = true;
            txtFormat.Size = new System.Drawing.Size(339, 36);
            txtFormat.TabIndex = 5;
            txtFormat.UseSelectable = true;
            txtFormat.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtFormat.WaterMarkFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // lblFormat
            // 
            lblFormat.AutoSize = true;
            lblFormat.Cursor = System.Windows.Forms.Cursors.Arrow;
            lblFormat.FlatLabelStyle = FlatLabelStyles.Normal;
            lblFormat.FlatLinkable = false;
            lblFormat.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblFormat.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            lblFormat.Location = new System.Drawing.Point(22, 118);
            lblFormat.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            lblFormat.Name = "lblFormat";
            lblFormat.Size = new System.Drawing.Size(72, 16);
            lblFormat.TabIndex = 4;
            lblFormat.Text = "Định dạng";
            // 
            // btnLuu
            // 
            btnLuu.BackColor = System.Drawing.Color.White;
            btnLuu.BorderRadius = 5;
            btnLuu.BorderSize = 1;
            btnLuu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            btnLuu.FlatAppearance.BorderSize = 0;
            btnLuu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLuu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnLuu.ForeColor = System.Drawing.Color.Gray;
            btnLuu.IconChar = FontAwesome.Sharp.IconChar.Check;
            btnLuu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnLuu.IconSize = 22;
            btnLuu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnLuu.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            btnLuu.Location = new System.Drawing.Point(104, 200);
            btnLuu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            btnLuu.Name = "btnLuu";
            btnLuu.Padding = new System.Windows.Forms.Padding(1);
            btnLuu.Size = new System.Drawing.Size(70, 36);
            btnLuu.TabIndex = 6;
            btnLuu.Text = "Lưu";
            btnLuu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnLuu.UseVisualStyleBackColor = false;
            btnLuu.Click += btnLuu_Click;
            // 
            // flatLabel3
            // 
            flatLabel3.AutoSize = true;
            flatLabel3.Cursor = System.Windows.Forms.Cursors.Arrow;
            flatLabel3.FlatLabelStyle = FlatLabelStyles.Normal;
            flatLabel3.FlatLinkable = false;
            flatLabel3.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            flatLabel3.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            flatLabel3.Location = new System.Drawing.Point(23, 159);
            flatLabel3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            flatLabel3.Name = "flatLabel3";
            flatLabel3.Size = new System.Drawing.Size(58, 16);
            flatLabel3.TabIndex = 7;
            flatLabel3.Text = "Độ rộng";
            // 
            // flatLabel4
            // 
            flatLabel4.AutoSize = true;
            flatLabel4.Cursor = System.Windows.Forms.Cursors.Arrow;
            flatLabel4.FlatLabelStyle = FlatLabelStyles.Normal;
            flatLabel4.FlatLinkable = false;
            flatLabel4.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            flatLabel4.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            flatLabel4.Location = new System.Drawing.Point(175, 159);
            flatLabel4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            flatLabel4.Name = "flatLabel4";
            flatLabel4.Size = new System.Drawing.Size(72, 16);
            flatLabel4.TabIndex = 11;
            flatLabel4.Text = "Được xem";
            // 
            // flatLabel5
            // 
            flatLabel5.AutoSize = true;
            flatLabel5.Cursor = System.Windows.Forms.Cursors.Arrow;
            flatLabel5.FlatLabelStyle = FlatLabelStyles.Normal;
            flatLabel5.FlatLinkable = false;
            flatLabel5.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            flatLabel5.ForeColor = System.Drawing.Color.FromArgb(132, 129, 132);
            flatLabel5.Location = new System.Drawing.Point(321, 159);
            flatLabel5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            flatLabel5.Name = "flatLabel5";
            flatLabel5.Size = new System.Drawing.Size(70, 16);
            flatLabel5.TabIndex = 12;
            flatLabel5.Text = "Được sửa";
            // 
            // togVisible
            // 
            togVisible.Checked = true;
            togVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            togVisible.Location = new System.Drawing.Point(249, 155);
            togVisible.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            togVisible.Name = "togVisible";
            togVisible.Size = new System.Drawing.Size(40, 22);
            togVisible.TabIndex = 14;
            togVisible.UseVisualStyleBackColor = true;
            togVisible.CheckedChanged += togVisible_CheckedChanged;
            // 
            // togAllowEdit
            // 
            togAllowEdit.Checked = true;
            togAllowEdit.CheckState = System.Windows.Forms.CheckState.Checked;
            togAllowEdit.Location = new System.Drawing.Point(394, 155);
            togAllowEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            togAllowEdit.Name = "togAllowEdit";
            togAllowEdit.Size = new System.Drawing.Size(40, 22);
            togAllowEdit.TabIndex = 15;
            togAllowEdit.UseVisualStyleBackColor = true;
            togAllowEdit.CheckedChanged += togAllowEdit_CheckedChanged;
            // 
            // numWidth
            // 
            numWidth.Location = new System.Drawing.Point(104, 152);
            numWidth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            numWidth.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            numWidth.Name = "numWidth";
            numWidth.Size = new System.Drawing.Size(59, 27);
            numWidth.TabIndex = 17;
            // 
            // GridEditColumnPopup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Controls.Add(numWidth);
            Controls.Add(togAllowEdit);
            Controls.Add(togVisible);
            Controls.Add(flatLabel5);
            Controls.Add(flatLabel4);
            Controls.Add(flatLabel3);
            Controls.Add(btnLuu);
            Controls.Add(txtFormat);
            Controls.Add(lblFormat);
            Controls.Add(txtCaption);
            Controls.Add(flatLabel2);
            Controls.Add(txtColName);
            Controls.Add(flatLabel1);
            Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            Name = "GridEditColumnPopup";
            Size = new System.Drawing.Size(453, 315);
            Load += GridEditColumnPopup_Load;
            ((System.ComponentModel.ISupportInitialize)numWidth).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
