using System;
using PrineVo;
using static PrineVo.Views;
using System.Windows.Forms;
using MetroFramework.Forms;

namespace EvteRo.Crm.NhanSu
{
    partial class S13F_ConfigNgayLeCoDinh
    {
        private System.Windows.Forms.Label lblDesc;
        public FlatGrid g;
        private PrineVo.Controls.CustomFlowLayoutPanel flpButtons;
        private FontAwesome.Sharp.SecondaryButton btnDong;
        private FontAwesome.Sharp.NormalButton btnLuu;
        private FontAwesome.Sharp.SecondaryButton btnMacDinh;
        private FontAwesome.Sharp.NormalButton btnXoa;
        private FontAwesome.Sharp.NormalButton btnThem;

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
            this.components = new System.ComponentModel.Container();

            this.lblDesc = new System.Windows.Forms.Label();
            this.g = new PrineVo.FlatGrid();
            this.flpButtons = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnDong = new FontAwesome.Sharp.SecondaryButton();
            this.btnLuu = new FontAwesome.Sharp.NormalButton();
            this.btnMacDinh = new FontAwesome.Sharp.SecondaryButton();
            this.btnXoa = new FontAwesome.Sharp.NormalButton();
            this.btnThem = new FontAwesome.Sharp.NormalButton();

            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();

            // 
            // lblDesc
            // 
            this.lblDesc.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDesc.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDesc.ForeColor = System.Drawing.Color.DimGray;
            this.lblDesc.Location = new System.Drawing.Point(20, 60);
            this.lblDesc.Name = "lblDesc";
            this.lblDesc.Size = new System.Drawing.Size(740, 36);
            this.lblDesc.TabIndex = 0;
            this.lblDesc.Text = "Danh sách ngày nghỉ lễ cố định hàng năm dùng để tự động sinh ngày nghỉ lễ theo năm (hỗ trợ cả ngày dương lịch và âm lịch).";

            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.g.ExtendLastCol = true;
            this.g.Location = new System.Drawing.Point(20, 102);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(740, 350);
            this.g.TabIndex = 1;

            // 
            // flpButtons
            // 
            this.flpButtons.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.flpButtons.Controls.Add(this.btnDong);
            this.flpButtons.Controls.Add(this.btnLuu);
            this.flpButtons.Controls.Add(this.btnMacDinh);
            this.flpButtons.Controls.Add(this.btnXoa);
            this.flpButtons.Controls.Add(this.btnThem);
            this.flpButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpButtons.Location = new System.Drawing.Point(20, 460);
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Size = new System.Drawing.Size(740, 42);
            this.flpButtons.TabIndex = 2;

            // btnDong
            this.btnDong.BackColor = System.Drawing.Color.White;
            this.btnDong.BorderRadius = 4;
            this.btnDong.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDong.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnDong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnDong.ForeColor = System.Drawing.Color.DimGray;
            this.btnDong.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnDong.IconColor = System.Drawing.Color.DimGray;
            this.btnDong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDong.IconSize = 18;
            this.btnDong.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDong.Kind = FontAwesome.Sharp.ButtonKind.Cancel;
            this.btnDong.Location = new System.Drawing.Point(645, 3);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new System.Drawing.Size(92, 34);
            this.btnDong.TabIndex = 0;
            this.btnDong.Text = "Đóng";
            this.btnDong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDong.UseVisualStyleBackColor = false;
            this.btnDong.Click += new System.EventHandler(this.btnDong_Click);

            // btnLuu
            this.btnLuu.BackColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnLuu.BorderRadius = 4;
            this.btnLuu.BorderSize = 0;
            this.btnLuu.FlatAppearance.BorderSize = 0;
            this.btnLuu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLuu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnLuu.ForeColor = System.Drawing.Color.White;
            this.btnLuu.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnLuu.IconColor = System.Drawing.Color.White;
            this.btnLuu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLuu.IconSize = 18;
            this.btnLuu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLuu.Kind = FontAwesome.Sharp.ButtonKind.Save;
            this.btnLuu.Location = new System.Drawing.Point(517, 3);
            this.btnLuu.Name = "btnLuu";
            this.btnLuu.Size = new System.Drawing.Size(122, 34);
            this.btnLuu.TabIndex = 1;
            this.btnLuu.Text = "Lưu cấu hình";
            this.btnLuu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLuu.UseVisualStyleBackColor = false;
            this.btnLuu.Click += new System.EventHandler(this.btnLuu_Click);

            // btnMacDinh
            this.btnMacDinh.BackColor = System.Drawing.Color.White;
            this.btnMacDinh.BorderRadius = 4;
            this.btnMacDinh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnMacDinh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMacDinh.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnMacDinh.ForeColor = System.Drawing.Color.DimGray;
            this.btnMacDinh.IconChar = FontAwesome.Sharp.IconChar.ArrowRotateLeft;
            this.btnMacDinh.IconColor = System.Drawing.Color.DimGray;
            this.btnMacDinh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMacDinh.IconSize = 18;
            this.btnMacDinh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnMacDinh.Location = new System.Drawing.Point(367, 3);
            this.btnMacDinh.Name = "btnMacDinh";
            this.btnMacDinh.Size = new System.Drawing.Size(144, 34);
            this.btnMacDinh.TabIndex = 2;
            this.btnMacDinh.Text = "Đặt lại mặc định";
            this.btnMacDinh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMacDinh.UseVisualStyleBackColor = false;
            this.btnMacDinh.Click += new System.EventHandler(this.btnMacDinh_Click);

            // btnXoa
            this.btnXoa.BackColor = System.Drawing.Color.White;
            this.btnXoa.BorderRadius = 4;
            this.btnXoa.BorderSize = 1;
            this.btnXoa.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnXoa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXoa.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnXoa.ForeColor = System.Drawing.Color.DimGray;
            this.btnXoa.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.btnXoa.IconColor = System.Drawing.Color.DimGray;
            this.btnXoa.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXoa.IconSize = 18;
            this.btnXoa.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXoa.Location = new System.Drawing.Point(267, 3);
            this.btnXoa.Name = "btnXoa";
            this.btnXoa.Size = new System.Drawing.Size(94, 34);
            this.btnXoa.TabIndex = 3;
            this.btnXoa.Text = "Xóa dòng";
            this.btnXoa.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXoa.UseVisualStyleBackColor = false;
            this.btnXoa.Click += new System.EventHandler(this.btnXoa_Click);

            // btnThem
            this.btnThem.BackColor = System.Drawing.Color.White;
            this.btnThem.BorderRadius = 4;
            this.btnThem.BorderSize = 1;
            this.btnThem.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnThem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThem.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnThem.ForeColor = System.Drawing.Color.DimGray;
            this.btnThem.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThem.IconColor = System.Drawing.Color.DimGray;
            this.btnThem.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThem.IconSize = 18;
            this.btnThem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnThem.Location = new System.Drawing.Point(161, 3);
            this.btnThem.Name = "btnThem";
            this.btnThem.Size = new System.Drawing.Size(100, 34);
            this.btnThem.TabIndex = 4;
            this.btnThem.Text = "Thêm dòng";
            this.btnThem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnThem.UseVisualStyleBackColor = false;
            this.btnThem.Click += new System.EventHandler(this.btnThem_Click);

            // 
            // S13F_ConfigNgayLeCoDinh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 520);
            this.Controls.Add(this.flpButtons);
            this.Controls.Add(this.g);
            this.Controls.Add(this.lblDesc);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S13F_ConfigNgayLeCoDinh";
            this.Padding = new System.Windows.Forms.Padding(20, 60, 20, 20);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cấu hình ngày nghỉ lễ cố định";

            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
