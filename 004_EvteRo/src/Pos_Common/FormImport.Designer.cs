namespace EvteRo.Pos_Common
{
    partial class FormImport
    {
        private System.ComponentModel.IContainer components = null;

        private PrineVo.SydaraComboBox cboSheet;
        private System.Windows.Forms.Button btnBrowse;
        private PrineVo.SydaraTextBox txtDuongDan;
        public FontAwesome.Sharp.NormalButton btnThucHien;
        private FontAwesome.Sharp.NormalButton btnViewTemplateFile;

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
            this.components = new System.ComponentModel.Container();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtDuongDan = new PrineVo.SydaraTextBox();
            this.btnThucHien = new FontAwesome.Sharp.NormalButton();
            this.btnViewTemplateFile = new FontAwesome.Sharp.NormalButton();
            this.SuspendLayout();
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 160;
            this.cboSheet.aaLabel = "Sheet Import";
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboSheet.Label = "Sheet Import";
            this.cboSheet.Location = new System.Drawing.Point(8, 82);
            this.cboSheet.Margin = new System.Windows.Forms.Padding(4, 4, 6, 4);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(502, 25);
            this.cboSheet.TabIndex = 2;
            this.cboSheet.Tag = "N";
            this.cboSheet.aaItemChanged += new System.EventHandler(this.cboSheet_aaItemSelected);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(459, 55);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(51, 26);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaFontText = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDuongDan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDuongDan.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtDuongDan.aaLabelWidth = 90;
            this.txtDuongDan.aaMaxLength = 32767;
            this.txtDuongDan.aaMultiline = false;
            this.txtDuongDan.aaReadOnly = true;
            this.txtDuongDan.aaSelectAllFocus = true;
            this.txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDuongDan.aaVisibleText = true;
            this.txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = System.Drawing.Color.White;
            this.txtDuongDan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDuongDan.Label = "Đường dẫn";
            this.txtDuongDan.Location = new System.Drawing.Point(9, 56);
            this.txtDuongDan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.ReadOnly = false;
            this.txtDuongDan.Size = new System.Drawing.Size(450, 25);
            this.txtDuongDan.TabIndex = 71;
            this.txtDuongDan.Tag = "N";
            // 
            // btnThucHien
            // 
            this.btnThucHien.BackColor = System.Drawing.Color.White;
            this.btnThucHien.BorderRadius = 5;
            this.btnThucHien.BorderSize = 1;
            this.btnThucHien.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnThucHien.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnThucHien.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThucHien.ForeColor = System.Drawing.Color.Gray;
            this.btnThucHien.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnThucHien.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnThucHien.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThucHien.IconSize = 22;
            this.btnThucHien.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnThucHien.Kind = FontAwesome.Sharp.ButtonKind.Accept;
            this.btnThucHien.Location = new System.Drawing.Point(390, 108);
            this.btnThucHien.Name = "btnThucHien";
            this.btnThucHien.Padding = new System.Windows.Forms.Padding(1);
            this.btnThucHien.Size = new System.Drawing.Size(103, 33);
            this.btnThucHien.TabIndex = 112;
            this.btnThucHien.Text = "Thực hiện";
            this.btnThucHien.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnThucHien.UseVisualStyleBackColor = true;
            this.btnThucHien.Click += new System.EventHandler(this.btnThucHien_Click);
            // 
            // btnViewTemplateFile
            // 
            this.btnViewTemplateFile.BackColor = System.Drawing.Color.White;
            this.btnViewTemplateFile.BorderRadius = 5;
            this.btnViewTemplateFile.BorderSize = 1;
            this.btnViewTemplateFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnViewTemplateFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewTemplateFile.ForeColor = System.Drawing.Color.Gray;
            this.btnViewTemplateFile.IconChar = FontAwesome.Sharp.IconChar.FileCode;
            this.btnViewTemplateFile.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnViewTemplateFile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnViewTemplateFile.IconSize = 22;
            this.btnViewTemplateFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewTemplateFile.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnViewTemplateFile.Location = new System.Drawing.Point(96, 112);
            this.btnViewTemplateFile.Name = "btnViewTemplateFile";
            this.btnViewTemplateFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnViewTemplateFile.Size = new System.Drawing.Size(103, 28);
            this.btnViewTemplateFile.TabIndex = 1501;
            this.btnViewTemplateFile.Text = "Xem file mẫu";
            this.btnViewTemplateFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnViewTemplateFile.UseVisualStyleBackColor = false;
            this.btnViewTemplateFile.Visible = false;
            this.btnViewTemplateFile.Click += new System.EventHandler(this.btnViewTemplateFile_Click);
            // 
            // FormImport
            // 
            this.ClientSize = new System.Drawing.Size(515, 145);
            this.Controls.Add(this.btnViewTemplateFile);
            this.Controls.Add(this.btnThucHien);
            this.Controls.Add(this.cboSheet);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtDuongDan);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImport";
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Excel";
            this.Load += new System.EventHandler(this.FormImport_Load);
            this.Controls.SetChildIndex(this.txtDuongDan, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.cboSheet, 0);
            this.Controls.SetChildIndex(this.btnThucHien, 0);
            this.Controls.SetChildIndex(this.btnViewTemplateFile, 0);
            this.ResumeLayout(false);
        }
    }
}
