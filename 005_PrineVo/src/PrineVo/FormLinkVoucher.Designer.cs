namespace PrineVo
{
    partial class FormLinkVoucher
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g = new FlatGrid();
            this.Label1 = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtSearch = new SydaraSearch();
            this.btnChon = new FontAwesome.Sharp.NormalButton();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.BackColor = System.Drawing.Color.White;
            this.g.Location = new System.Drawing.Point(0, 39);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(806, 443);
            this.g.TabIndex = 1;
            this.g.Click += new System.EventHandler(this.g_Click);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            this.g.KeyDown += new System.Windows.Forms.KeyEventHandler(this.g_KeyDown);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Segoe UI", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.Label1.Location = new System.Drawing.Point(465, 15);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(333, 15);
            this.Label1.TabIndex = 5;
            this.Label1.Text = "Nhấn chọn để áp dụng, nhấn ESC  để trở về màn hình chính";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblTitle.Location = new System.Drawing.Point(5, -26);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(0, 15);
            this.lblTitle.TabIndex = 6;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.CustomButton.Location = new System.Drawing.Point(327, 2);
            this.txtSearch.CustomButton.Name = "";
            this.txtSearch.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearch.CustomButton.TabIndex = 1;
            this.txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearch.CustomButton.UseSelectable = true;
            this.txtSearch.FlatGrid = this.g;
            this.txtSearch.Label = "Tìm kiếm";
            this.txtSearch.Lines = new string[0];
            this.txtSearch.Location = new System.Drawing.Point(3, 8);
            this.txtSearch.MaxLength = 32767;
            this.txtSearch.MinimumSize = new System.Drawing.Size(150, 26);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.OnRemoteSearch = null;
            this.txtSearch.PasswordChar = '\0';
            this.txtSearch.PromptText = "Tìm kiếm";
            this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearch.SelectedText = "";
            this.txtSearch.SelectionLength = 0;
            this.txtSearch.SelectionStart = 0;
            this.txtSearch.ShortcutsEnabled = true;
            this.txtSearch.ShowButton = true;
            this.txtSearch.Size = new System.Drawing.Size(351, 26);
            this.txtSearch.TabIndex = 7;
            this.txtSearch.UseSelectable = true;
            this.txtSearch.WaterMark = "Tìm kiếm";
            this.txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // btnChon
            // 
            this.btnChon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChon.AutoSize = true;
            this.btnChon.BackColor = System.Drawing.Color.White;
            this.btnChon.BorderRadius = 5;
            this.btnChon.BorderSize = 1;
            this.btnChon.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnChon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChon.Font = new System.Drawing.Font("Segoe UI", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChon.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnChon.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnChon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChon.IconSize = 22;
            this.btnChon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChon.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnChon.Location = new System.Drawing.Point(358, 8);
            this.btnChon.Name = "btnChon";
            this.btnChon.Padding = new System.Windows.Forms.Padding(1);
            this.btnChon.Size = new System.Drawing.Size(90, 32);
            this.btnChon.TabIndex = 101;
            this.btnChon.Text = "Áp dụng";
            this.btnChon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChon.UseVisualStyleBackColor = false;
            this.btnChon.Click += new System.EventHandler(this.btnChon_Click);
            // 
            // FormLinkVoucher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(807, 483);
            this.ControlBox = false;
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.g);
            this.Controls.Add(this.btnChon);
            this.DisplayHeader = false;
            this.Icon = PrineVo.Properties.Resources.logo;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLinkVoucher";
            this.Padding = new System.Windows.Forms.Padding(10, 25, 10, 10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLinkVoucher_FormClosing);
            this.Load += new System.EventHandler(this.FormLinkVoucher_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormLinkVoucher_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FlatGrid g;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label lblTitle;
        public SydaraSearch txtSearch;
        protected FontAwesome.Sharp.NormalButton btnChon;
    }
}
