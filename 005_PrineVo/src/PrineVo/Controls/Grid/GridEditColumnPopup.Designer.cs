namespace PrineVo.Controls.Grid
{
   partial class GridEditColumnPopup
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.flatLabel1 = new FlatLabel();
         this.txtColName = new MetroFramework.Controls.MetroTextBox();
         this.txtCaption = new MetroFramework.Controls.MetroTextBox();
         this.flatLabel2 = new FlatLabel();
         this.txtFormat = new MetroFramework.Controls.MetroTextBox();
         this.lblFormat = new FlatLabel();
         this.btnLuu = new FontAwesome.Sharp.NormalButton();
         this.flatLabel3 = new FlatLabel();
         this.flatLabel4 = new FlatLabel();
         this.flatLabel5 = new FlatLabel();
         this.togVisible = new MetroFramework.Controls.Toggle();
         this.togAllowEdit = new MetroFramework.Controls.Toggle();
         this.numWidth = new System.Windows.Forms.NumericUpDown();
         ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
         this.SuspendLayout();
         // 
         // flatLabel1
         // 
         this.flatLabel1.AutoSize = true;
         this.flatLabel1.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.flatLabel1.FlatLabelStyle = FlatLabelStyles.Normal;
         this.flatLabel1.FlatLinkable = false;
         this.flatLabel1.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.flatLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.flatLabel1.Location = new System.Drawing.Point(24, 28);
         this.flatLabel1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.flatLabel1.Name = "flatLabel1";
         this.flatLabel1.Size = new System.Drawing.Size(30, 16);
         this.flatLabel1.TabIndex = 0;
         this.flatLabel1.Text = "Cột";
         // 
         // txtColName
         // 
         this.txtColName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtColName.CustomButton.Image = null;
         this.txtColName.CustomButton.Location = new System.Drawing.Point(305, 2);
         this.txtColName.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtColName.CustomButton.Name = "";
         this.txtColName.CustomButton.Size = new System.Drawing.Size(31, 31);
         this.txtColName.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
         this.txtColName.CustomButton.TabIndex = 1;
         this.txtColName.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
         this.txtColName.CustomButton.UseSelectable = true;
         this.txtColName.CustomButton.Visible = false;
         this.txtColName.FontWeight = MetroFramework.MetroTextBoxWeight.Light;
         this.txtColName.Lines = new string[] {
        "Tên trường"};
         this.txtColName.Location = new System.Drawing.Point(104, 17);
         this.txtColName.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtColName.MaxLength = 32767;
         this.txtColName.Name = "txtColName";
         this.txtColName.PasswordChar = '\0';
         this.txtColName.ScrollBars = System.Windows.Forms.ScrollBars.None;
         this.txtColName.SelectedText = "";
         this.txtColName.SelectionLength = 0;
         this.txtColName.SelectionStart = 0;
         this.txtColName.ShortcutsEnabled = true;
         this.txtColName.Size = new System.Drawing.Size(339, 36);
         this.txtColName.TabIndex = 1;
         this.txtColName.Text = "Tên trường";
         this.txtColName.UseSelectable = true;
         this.txtColName.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
         this.txtColName.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
         // 
         // txtCaption
         // 
         this.txtCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtCaption.CustomButton.Image = null;
         this.txtCaption.CustomButton.Location = new System.Drawing.Point(305, 2);
         this.txtCaption.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtCaption.CustomButton.Name = "";
         this.txtCaption.CustomButton.Size = new System.Drawing.Size(31, 31);
         this.txtCaption.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
         this.txtCaption.CustomButton.TabIndex = 1;
         this.txtCaption.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
         this.txtCaption.CustomButton.UseSelectable = true;
         this.txtCaption.CustomButton.Visible = false;
         this.txtCaption.Lines = new string[0];
         this.txtCaption.Location = new System.Drawing.Point(104, 63);
         this.txtCaption.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtCaption.MaxLength = 32767;
         this.txtCaption.Name = "txtCaption";
         this.txtCaption.PasswordChar = '\0';
         this.txtCaption.ScrollBars = System.Windows.Forms.ScrollBars.None;
         this.txtCaption.SelectedText = "";
         this.txtCaption.SelectionLength = 0;
         this.txtCaption.SelectionStart = 0;
         this.txtCaption.ShortcutsEnabled = true;
         this.txtCaption.Size = new System.Drawing.Size(339, 36);
         this.txtCaption.TabIndex = 3;
         this.txtCaption.UseSelectable = true;
         this.txtCaption.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
         this.txtCaption.WaterMarkFont = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
         // 
         // flatLabel2
         // 
         this.flatLabel2.AutoSize = true;
         this.flatLabel2.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.flatLabel2.FlatLabelStyle = FlatLabelStyles.Normal;
         this.flatLabel2.FlatLinkable = false;
         this.flatLabel2.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.flatLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.flatLabel2.Location = new System.Drawing.Point(21, 71);
         this.flatLabel2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.flatLabel2.Name = "flatLabel2";
         this.flatLabel2.Size = new System.Drawing.Size(32, 16);
         this.flatLabel2.TabIndex = 2;
         this.flatLabel2.Text = "Tên";
         // 
         // txtFormat
         // 
         this.txtFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.txtFormat.CustomButton.Image = null;
         this.txtFormat.CustomButton.Location = new System.Drawing.Point(305, 2);
         this.txtFormat.CustomButton.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtFormat.CustomButton.Name = "";
         this.txtFormat.CustomButton.Size = new System.Drawing.Size(31, 31);
         this.txtFormat.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
         this.txtFormat.CustomButton.TabIndex = 1;
         this.txtFormat.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
         this.txtFormat.CustomButton.UseSelectable = true;
         this.txtFormat.CustomButton.Visible = false;
         this.txtFormat.Lines = new string[0];
         this.txtFormat.Location = new System.Drawing.Point(104, 107);
         this.txtFormat.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.txtFormat.MaxLength = 32767;
         this.txtFormat.Name = "txtFormat";
         this.txtFormat.PasswordChar = '\0';
         this.txtFormat.ScrollBars = System.Windows.Forms.ScrollBars.None;
         this.txtFormat.SelectedText = "";
         this.txtFormat.SelectionLength = 0;
         this.txtFormat.SelectionStart = 0;
         this.txtFormat.ShortcutsEnabled = true;
         this.txtFormat.Size = new System.Drawing.Size(339, 36);
         this.txtFormat.TabIndex = 5;
         this.txtFormat.UseSelectable = true;
         this.txtFormat.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
         this.txtFormat.WaterMarkFont = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
         // 
         // lblFormat
         // 
         this.lblFormat.AutoSize = true;
         this.lblFormat.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.lblFormat.FlatLabelStyle = FlatLabelStyles.Normal;
         this.lblFormat.FlatLinkable = false;
         this.lblFormat.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.lblFormat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.lblFormat.Location = new System.Drawing.Point(22, 118);
         this.lblFormat.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.lblFormat.Name = "lblFormat";
         this.lblFormat.Size = new System.Drawing.Size(72, 16);
         this.lblFormat.TabIndex = 4;
         this.lblFormat.Text = "Định dạng";
         // 
         // btnLuu
         // 
         this.btnLuu.BackColor = System.Drawing.Color.White;
         this.btnLuu.BorderRadius = 5;
         this.btnLuu.BorderSize = 1;
         this.btnLuu.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
         this.btnLuu.FlatAppearance.BorderSize = 0;
         this.btnLuu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.btnLuu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.btnLuu.ForeColor = System.Drawing.Color.Gray;
         this.btnLuu.IconChar = FontAwesome.Sharp.IconChar.Check;
         this.btnLuu.IconFont = FontAwesome.Sharp.IconFont.Auto;
         this.btnLuu.IconSize = 22;
         this.btnLuu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.btnLuu.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
         this.btnLuu.Location = new System.Drawing.Point(104, 200);
         this.btnLuu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
         this.btnLuu.Name = "btnLuu";
         this.btnLuu.Padding = new System.Windows.Forms.Padding(1);
         this.btnLuu.Size = new System.Drawing.Size(70, 36);
         this.btnLuu.TabIndex = 6;
         this.btnLuu.Text = "Lưu";
         this.btnLuu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.btnLuu.UseVisualStyleBackColor = false;
         this.btnLuu.Click += new System.EventHandler(this.btnLuu_Click);
         // 
         // flatLabel3
         // 
         this.flatLabel3.AutoSize = true;
         this.flatLabel3.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.flatLabel3.FlatLabelStyle = FlatLabelStyles.Normal;
         this.flatLabel3.FlatLinkable = false;
         this.flatLabel3.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.flatLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.flatLabel3.Location = new System.Drawing.Point(23, 159);
         this.flatLabel3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.flatLabel3.Name = "flatLabel3";
         this.flatLabel3.Size = new System.Drawing.Size(58, 16);
         this.flatLabel3.TabIndex = 7;
         this.flatLabel3.Text = "Độ rộng";
         // 
         // flatLabel4
         // 
         this.flatLabel4.AutoSize = true;
         this.flatLabel4.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.flatLabel4.FlatLabelStyle = FlatLabelStyles.Normal;
         this.flatLabel4.FlatLinkable = false;
         this.flatLabel4.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.flatLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.flatLabel4.Location = new System.Drawing.Point(175, 159);
         this.flatLabel4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.flatLabel4.Name = "flatLabel4";
         this.flatLabel4.Size = new System.Drawing.Size(72, 16);
         this.flatLabel4.TabIndex = 11;
         this.flatLabel4.Text = "Được xem";
         // 
         // flatLabel5
         // 
         this.flatLabel5.AutoSize = true;
         this.flatLabel5.Cursor = System.Windows.Forms.Cursors.Arrow;
         this.flatLabel5.FlatLabelStyle = FlatLabelStyles.Normal;
         this.flatLabel5.FlatLinkable = false;
         this.flatLabel5.Font = new System.Drawing.Font("Verdana", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.flatLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(132)))), ((int)(((byte)(129)))), ((int)(((byte)(132)))));
         this.flatLabel5.Location = new System.Drawing.Point(321, 159);
         this.flatLabel5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
         this.flatLabel5.Name = "flatLabel5";
         this.flatLabel5.Size = new System.Drawing.Size(70, 16);
         this.flatLabel5.TabIndex = 12;
         this.flatLabel5.Text = "Được sửa";
         // 
         // togVisible
         // 
         this.togVisible.Checked = true;
         this.togVisible.CheckState = System.Windows.Forms.CheckState.Checked;
         this.togVisible.Location = new System.Drawing.Point(249, 155);
         this.togVisible.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
         this.togVisible.Name = "togVisible";
         this.togVisible.Size = new System.Drawing.Size(40, 22);
         this.togVisible.TabIndex = 14;
         this.togVisible.UseVisualStyleBackColor = true;
         this.togVisible.CheckedChanged += new System.EventHandler(this.togVisible_CheckedChanged);
         // 
         // togAllowEdit
         // 
         this.togAllowEdit.Checked = true;
         this.togAllowEdit.CheckState = System.Windows.Forms.CheckState.Checked;
         this.togAllowEdit.Location = new System.Drawing.Point(394, 155);
         this.togAllowEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
         this.togAllowEdit.Name = "togAllowEdit";
         this.togAllowEdit.Size = new System.Drawing.Size(40, 22);
         this.togAllowEdit.TabIndex = 15;
         this.togAllowEdit.UseVisualStyleBackColor = true;
         this.togAllowEdit.CheckedChanged += new System.EventHandler(this.togAllowEdit_CheckedChanged);
         // 
         // numWidth
         // 
         this.numWidth.Location = new System.Drawing.Point(104, 152);
         this.numWidth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
         this.numWidth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
         this.numWidth.Name = "numWidth";
         this.numWidth.Size = new System.Drawing.Size(59, 27);
         this.numWidth.TabIndex = 17;
         // 
         // GridEditColumnPopup
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.White;
         this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.Controls.Add(this.numWidth);
         this.Controls.Add(this.togAllowEdit);
         this.Controls.Add(this.togVisible);
         this.Controls.Add(this.flatLabel5);
         this.Controls.Add(this.flatLabel4);
         this.Controls.Add(this.flatLabel3);
         this.Controls.Add(this.btnLuu);
         this.Controls.Add(this.txtFormat);
         this.Controls.Add(this.lblFormat);
         this.Controls.Add(this.txtCaption);
         this.Controls.Add(this.flatLabel2);
         this.Controls.Add(this.txtColName);
         this.Controls.Add(this.flatLabel1);
         this.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
         this.Name = "GridEditColumnPopup";
         this.Size = new System.Drawing.Size(453, 315);
         this.Load += new System.EventHandler(this.GridEditColumnPopup_Load);
         ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      private FlatLabel flatLabel1;
      private MetroFramework.Controls.MetroTextBox txtColName;
      private MetroFramework.Controls.MetroTextBox txtCaption;
      private FlatLabel flatLabel2;
      private MetroFramework.Controls.MetroTextBox txtFormat;
      private FlatLabel lblFormat;
      private FontAwesome.Sharp.NormalButton btnLuu;
      private FlatLabel flatLabel3;
      private FlatLabel flatLabel4;
      private FlatLabel flatLabel5;
      private MetroFramework.Controls.Toggle togVisible;
      private MetroFramework.Controls.Toggle togAllowEdit;
      private System.Windows.Forms.NumericUpDown numWidth;
   }
}
