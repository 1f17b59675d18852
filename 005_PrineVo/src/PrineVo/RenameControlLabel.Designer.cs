namespace PrineVo
{
    partial class RenameControlLabel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnESC = new FontAwesome.Sharp.NormalButton();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.txtOldName = new TextEditor();
            this.txtNewName = new TextEditor();
            this.lblName = new MetroFramework.Controls.MetroLabel();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.AutoSize = true;
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.BorderSize = 1;
            this.btnESC.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnESC.Location = new System.Drawing.Point(401, 5);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(39, 33);
            this.btnESC.TabIndex = 103;
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.BtnESC_Click);
            // 
            // btnF4
            // 
            this.btnF4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnF4.Location = new System.Drawing.Point(294, 5);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1);
            this.btnF4.Size = new System.Drawing.Size(87, 33);
            this.btnF4.TabIndex = 102;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.BtnF4_Click);
            // 
            // txtOldName
            // 
            this.txtOldName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtOldName.aaMultiline = false;
            this.txtOldName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtOldName.AllowEdit = false;
            this.txtOldName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtOldName.BackColor = System.Drawing.Color.White;
            this.txtOldName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtOldName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtOldName.Label = "Tên menu hiện tại";
            this.txtOldName.LabelHorizontal = true;
            this.txtOldName.Location = new System.Drawing.Point(5, 58);
            this.txtOldName.MaxLength = 0;
            this.txtOldName.Name = "txtOldName";
            this.txtOldName.Size = new System.Drawing.Size(436, 51);
            this.txtOldName.TabIndex = 104;
            // 
            // txtNewName
            // 
            this.txtNewName.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNewName.aaMultiline = false;
            this.txtNewName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNewName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNewName.BackColor = System.Drawing.Color.White;
            this.txtNewName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNewName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNewName.Label = "Nhập tên menu mới";
            this.txtNewName.LabelHorizontal = true;
            this.txtNewName.Location = new System.Drawing.Point(5, 115);
            this.txtNewName.MaxLength = 0;
            this.txtNewName.Name = "txtNewName";
            this.txtNewName.Size = new System.Drawing.Size(435, 52);
            this.txtNewName.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(5, 18);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(51, 19);
            this.lblName.TabIndex = 105;
            this.lblName.Text = "Đổi tên";
            // 
            // RenameControlLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BorderThickness = 2F;
            this.CancelButton = this.btnESC;
            this.ClientSize = new System.Drawing.Size(444, 224);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.txtOldName);
            this.Controls.Add(this.txtNewName);
            this.HeaderColor = System.Drawing.Color.White;
            this.Name = "RenameControlLabel";
            this.Padding = new System.Windows.Forms.Padding(2, 70, 2, 2);
            this.ShowBorder = true;
            this.ShowHeader = true;
            this.ShowLeftRect = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ĐỔI TÊN MENU";
            this.TextColor = System.Drawing.Color.White;
            this.ThemeAuthor = "";
            this.ThemeName = "";
            this.Load += new System.EventHandler(this.SydaraTileMenuEdit_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TextEditor txtNewName;
        protected FontAwesome.Sharp.NormalButton btnESC;
        protected FontAwesome.Sharp.NormalButton btnF4;
        private TextEditor txtOldName;
        private MetroFramework.Controls.MetroLabel lblName;
    }
}
