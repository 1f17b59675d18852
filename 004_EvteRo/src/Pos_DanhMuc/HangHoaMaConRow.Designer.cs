using System;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    partial class HangHoaMaConRow
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblMaCon;
        private Label lblTenCon;
        private Label lblDvtCon;
        private FontAwesome.Sharp.NormalButton mcBtnGiam;
        private PrineVo.SydaraNumber mcNumSoLuong;
        private FontAwesome.Sharp.NormalButton mcBtnTang;
        private FontAwesome.Sharp.NormalButton mcBtnXoa;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMaCon = new Label();
            this.lblTenCon = new Label();
            this.lblDvtCon = new Label();
            this.mcBtnGiam = new FontAwesome.Sharp.NormalButton();
            this.mcNumSoLuong = new PrineVo.SydaraNumber();
            this.mcBtnTang = new FontAwesome.Sharp.NormalButton();
            this.mcBtnXoa = new FontAwesome.Sharp.NormalButton();
            this.SuspendLayout();
            // mcBtnGiam
            this.mcBtnGiam.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.mcBtnGiam.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.mcBtnGiam.FlatStyle = FlatStyle.Flat;
            this.mcBtnGiam.IconChar = FontAwesome.Sharp.IconChar.Minus;
            this.mcBtnGiam.IconColor = System.Drawing.Color.FromArgb(58, 68, 82);
            this.mcBtnGiam.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.mcBtnGiam.IconSize = 14;
            this.mcBtnGiam.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.mcBtnGiam.Location = new System.Drawing.Point(648, 7);
            this.mcBtnGiam.Name = "mcBtnGiam";
            this.mcBtnGiam.Size = new System.Drawing.Size(32, 30);
            this.mcBtnGiam.TabIndex = 3;
            this.mcBtnGiam.UseVisualStyleBackColor = false;
            this.mcBtnGiam.Variant = FontAwesome.Sharp.ButtonVariant.Borderless;
            this.mcBtnGiam.Click += new System.EventHandler(this.mcBtnGiam_Click);
            // lblMaCon
            this.lblMaCon.AutoEllipsis = true;
            this.lblMaCon.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblMaCon.ForeColor = System.Drawing.Color.FromArgb(27, 36, 48);
            this.lblMaCon.Location = new System.Drawing.Point(12, 8);
            this.lblMaCon.Name = "lblMaCon";
            this.lblMaCon.Size = new System.Drawing.Size(130, 28);
            this.lblMaCon.TabIndex = 0;
            this.lblMaCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lblTenCon
            this.lblTenCon.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.lblTenCon.AutoEllipsis = true;
            this.lblTenCon.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblTenCon.ForeColor = System.Drawing.Color.FromArgb(27, 36, 48);
            this.lblTenCon.Location = new System.Drawing.Point(150, 8);
            this.lblTenCon.Name = "lblTenCon";
            this.lblTenCon.Size = new System.Drawing.Size(408, 28);
            this.lblTenCon.TabIndex = 1;
            this.lblTenCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // mcNumSoLuong
            this.mcNumSoLuong.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.mcNumSoLuong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.mcNumSoLuong.aaLabelWidth = 0;
            this.mcNumSoLuong.aaTextAlign = HorizontalAlignment.Center;
            this.mcNumSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.mcNumSoLuong.BackColor = System.Drawing.Color.White;
            this.mcNumSoLuong.Font = new System.Drawing.Font("Segoe UI", 10.5F);
            this.mcNumSoLuong.HideLabel = true;
            this.mcNumSoLuong.Location = new System.Drawing.Point(682, 7);
            this.mcNumSoLuong.Name = "mcNumSoLuong";
            this.mcNumSoLuong.Size = new System.Drawing.Size(64, 30);
            this.mcNumSoLuong.TabIndex = 4;
            this.mcNumSoLuong.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.mcNumSoLuong_aaTextChanged);
            // mcBtnTang
            this.mcBtnTang.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.mcBtnTang.BackColor = System.Drawing.Color.FromArgb(247, 249, 251);
            this.mcBtnTang.FlatStyle = FlatStyle.Flat;
            this.mcBtnTang.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.mcBtnTang.IconColor = System.Drawing.Color.FromArgb(58, 68, 82);
            this.mcBtnTang.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.mcBtnTang.IconSize = 14;
            this.mcBtnTang.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.mcBtnTang.Location = new System.Drawing.Point(748, 7);
            this.mcBtnTang.Name = "mcBtnTang";
            this.mcBtnTang.Size = new System.Drawing.Size(32, 30);
            this.mcBtnTang.TabIndex = 5;
            this.mcBtnTang.UseVisualStyleBackColor = false;
            this.mcBtnTang.Variant = FontAwesome.Sharp.ButtonVariant.Borderless;
            this.mcBtnTang.Click += new System.EventHandler(this.mcBtnTang_Click);
            // mcBtnXoa
            this.mcBtnXoa.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.mcBtnXoa.BackColor = System.Drawing.Color.White;
            this.mcBtnXoa.FlatStyle = FlatStyle.Flat;
            this.mcBtnXoa.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.mcBtnXoa.IconColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.mcBtnXoa.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.mcBtnXoa.IconSize = 16;
            this.mcBtnXoa.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.mcBtnXoa.Location = new System.Drawing.Point(794, 6);
            this.mcBtnXoa.Name = "mcBtnXoa";
            this.mcBtnXoa.Size = new System.Drawing.Size(34, 32);
            this.mcBtnXoa.TabIndex = 6;
            this.mcBtnXoa.UseVisualStyleBackColor = false;
            this.mcBtnXoa.Variant = FontAwesome.Sharp.ButtonVariant.BorderedCopy;
            this.mcBtnXoa.Click += new System.EventHandler(this.mcBtnXoa_Click);
            // lblDvtCon
            this.lblDvtCon.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.lblDvtCon.AutoEllipsis = true;
            this.lblDvtCon.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblDvtCon.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblDvtCon.Location = new System.Drawing.Point(566, 8);
            this.lblDvtCon.Name = "lblDvtCon";
            this.lblDvtCon.Size = new System.Drawing.Size(70, 28);
            this.lblDvtCon.TabIndex = 2;
            this.lblDvtCon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // HangHoaMaConRow
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblMaCon);
            this.Controls.Add(this.lblTenCon);
            this.Controls.Add(this.lblDvtCon);
            this.Controls.Add(this.mcBtnGiam);
            this.Controls.Add(this.mcNumSoLuong);
            this.Controls.Add(this.mcBtnTang);
            this.Controls.Add(this.mcBtnXoa);
            this.Margin = new Padding(0);
            this.Name = "HangHoaMaConRow";
            this.Size = new System.Drawing.Size(840, 44);
            this.ResumeLayout(false);
        }
    }
}
