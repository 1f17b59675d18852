using MetroFramework.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    partial class S06F_XacNhanCongDoanKinh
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
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            pnlBody = new Panel();
            pnlLuoi = new Panel();
            g = new PrineVo.FlatGrid();
            flpGridTool = new PrineVo.Controls.CustomFlowLayoutPanel();
            txtSearch = new PrineVo.Controls.ModernSearchBox();
            chkChiSanSang = new PrineVo.AdaCheckBox();
            btnChonHet = new PrineVo.Controls.FlatButton();
            btnBoChon = new PrineVo.Controls.FlatButton();
            lblDem = new Label();
            flpQuet = new PrineVo.Controls.CustomFlowLayoutPanel();
            lblQuet = new Label();
            txtQuet = new PrineVo.Controls.ModernSearchBox();
            lblKetQuaQuet = new Label();
            flpFilter = new PrineVo.Controls.CustomFlowLayoutPanel();
            cboCongDoan = new PrineVo.SydaraComboBox();
            cboCheDo = new PrineVo.SydaraComboBox();
            btnLayDuLieu = new FontAwesome.Sharp.NormalButton();
            btnXong = new FontAwesome.Sharp.NormalButton();
            btnBoXacNhan = new FontAwesome.Sharp.NormalButton();
            pnlBody.SuspendLayout();
            pnlLuoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            flpGridTool.SuspendLayout();
            flpQuet.SuspendLayout();
            flpFilter.SuspendLayout();
            SuspendLayout();
            //  
            // pnlBody  
            //  
            pnlBody.BackColor = Color.FromArgb(245, 248, 253);
            pnlBody.Controls.Add(pnlLuoi);
            pnlBody.Controls.Add(flpQuet);
            pnlBody.Controls.Add(flpFilter);
            pnlBody.Dock = DockStyle.Fill;
            pnlBody.Location = new Point(10, 50);
            pnlBody.Name = "pnlBody";
            pnlBody.Padding = new Padding(0, 0, 0, 1);
            pnlBody.Size = new Size(1380, 720);
            pnlBody.TabIndex = 0;
            //  
            // pnlLuoi  
            //  
            pnlLuoi.BackColor = Color.White;
            pnlLuoi.Controls.Add(g);
            pnlLuoi.Controls.Add(flpGridTool);
            pnlLuoi.Dock = DockStyle.Fill;
            pnlLuoi.Location = new Point(0, 150);
            pnlLuoi.Name = "pnlLuoi";
            pnlLuoi.Padding = new Padding(12, 10, 12, 1);
            pnlLuoi.Size = new Size(1380, 569);
            pnlLuoi.TabIndex = 2;
            //  
            // g  
            //  
            g.aaColNotNull = null;
            g.AllowMerging = PrineVo.FlatMergeMode.None;
            g.AllowUserToResizeRows = false;
            g.AlternateRowBackColor = Color.White;
            g.AutoGenerateColumns = false;
            g.BackgroundColor = Color.White;
            g.BorderStyle = BorderStyle.None;
            g.Col = -1;
            g.ColColor = null;
            g.ColID = "ID1";
            g.ColID2 = "ID2";
            g.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle5.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            dataGridViewCellStyle5.ForeColor = Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            g.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            g.ColumnHeadersHeight = 40;
            g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.CustomBadgeEvaluator = null;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = SystemColors.Window;
            dataGridViewCellStyle6.Font = new Font("Segoe UI", 11F);
            dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.False;
            g.DefaultCellStyle = dataGridViewCellStyle6;
            g.DeleteRowAction = null;
            g.Dock = DockStyle.Fill;
            g.EditorText = null;
            g.EnableHeadersVisualStyles = false;
            g.Font = new Font("Segoe UI", 11F);
            g.Footer = null;
            g.GridColor = Color.FromArgb(173, 216, 230);
            g.GridViewName = null;
            g.HideGroupedColumns = true;
            g.Location = new Point(12, 54);
            g.Name = "g";
            g.QuickFilterRowVisible = false;
            g.Row = -1;
            g.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            g.RowHeadersWidth = 45;
            g.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            g.RowNumberOffset = 0;
            g.ShowCellErrors = false;
            g.ShowGroupSubtotalRow = false;
            g.ShowTreeLines = true;
            g.Size = new Size(1356, 514);
            g.SubtotalPosition = PrineVo.FlatSubtotalPosition.Top;
            g.TabIndex = 1;
            g.ThemeColor = Color.FromArgb(14, 165, 233);
            g.TreeColumn = null;
            g.TreeIndent = 20;
            g.TreeLineColor = Color.FromArgb(203, 213, 225);
            //  
            // flpGridTool  
            //  
            flpGridTool.AutoSize = true;
            flpGridTool.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpGridTool.BackColor = Color.White;
            flpGridTool.Controls.Add(txtSearch);
            flpGridTool.Controls.Add(chkChiSanSang);
            flpGridTool.Controls.Add(btnChonHet);
            flpGridTool.Controls.Add(btnBoChon);
            flpGridTool.Controls.Add(lblDem);
            flpGridTool.Dock = DockStyle.Top;
            flpGridTool.Location = new Point(12, 10);
            flpGridTool.Name = "flpGridTool";
            flpGridTool.Padding = new Padding(0, 0, 0, 8);
            flpGridTool.Size = new Size(1356, 44);
            flpGridTool.TabIndex = 0;
            //  
            // txtSearch  
            //  
            txtSearch.BackColor = Color.White;
            txtSearch.BorderColor = Color.FromArgb(213, 219, 227);
            txtSearch.BorderRadius = 6;
            txtSearch.BorderThickness = 1F;
            txtSearch.FocusBorderColor = Color.Empty;
            txtSearch.Location = new Point(0, 0);
            txtSearch.Margin = new Padding(0, 0, 12, 0);
            txtSearch.Name = "txtSearch";
            txtSearch.Padding = new Padding(12, 8, 30, 8);
            txtSearch.PlaceholderText = "Tìm mã tấm, lệnh, hóa đơn, khách, mã kính...";
            txtSearch.Size = new Size(320, 34);
            txtSearch.TabIndex = 0;
            //  
            // chkChiSanSang  
            //  
            chkChiSanSang.aaLabel = "Chỉ tấm sẵn sàng";
            chkChiSanSang.BackColor = Color.White;
            chkChiSanSang.Checked = true;
            chkChiSanSang.Font = new Font("Segoe UI", 9.75F);
            chkChiSanSang.Label = "Chỉ tấm sẵn sàng";
            chkChiSanSang.Location = new Point(332, 1);
            chkChiSanSang.Margin = new Padding(0, 1, 10, 0);
            chkChiSanSang.Name = "chkChiSanSang";
            chkChiSanSang.Size = new Size(160, 32);
            chkChiSanSang.TabIndex = 1;
            chkChiSanSang.Text = "Chỉ tấm sẵn sàng";
            chkChiSanSang.UseCustomBackColor = false;
            chkChiSanSang.UseCustomForeColor = false;
            chkChiSanSang.UseSelectable = false;
            chkChiSanSang.UseStyleColors = false;
            chkChiSanSang.UseVisualStyleBackColor = false;
            chkChiSanSang.CheckedChanged += chkChiSanSang_CheckedChanged;
            //  
            // btnChonHet  
            //  
            btnChonHet.BorderColor = Color.FromArgb(14, 165, 233);
            btnChonHet.BorderRadius = 6;
            btnChonHet.BorderSize = 1;
            btnChonHet.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            btnChonHet.Cursor = Cursors.Hand;
            btnChonHet.FillStyle = PrineVo.Controls.FlatFillStyle.Light;
            btnChonHet.FlatAppearance.BorderSize = 0;
            btnChonHet.FlatStyle = FlatStyle.Flat;
            btnChonHet.Font = new Font("Segoe UI", 9F);
            btnChonHet.ForeColor = Color.FromArgb(61, 70, 82);
            btnChonHet.HoverBorderColor = Color.FromArgb(12, 148, 209);
            btnChonHet.IconChar = FontAwesome.Sharp.IconChar.SquareCheck;
            btnChonHet.IconColor = Color.FromArgb(14, 165, 233);
            btnChonHet.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnChonHet.IconSize = 14;
            btnChonHet.ImageAlign = ContentAlignment.MiddleLeft;
            btnChonHet.Location = new Point(502, 2);
            btnChonHet.Margin = new Padding(0, 2, 6, 0);
            btnChonHet.Name = "btnChonHet";
            btnChonHet.Padding = new Padding(8, 0, 10, 0);
            btnChonHet.Size = new Size(150, 30);
            btnChonHet.TabIndex = 2;
            btnChonHet.Text = "Chọn tấm đang lọc";
            btnChonHet.TextAlign = ContentAlignment.MiddleRight;
            btnChonHet.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChonHet.UseThemeColor = true;
            btnChonHet.UseVisualStyleBackColor = false;
            btnChonHet.Click += btnChonHet_Click;
            //  
            // btnBoChon  
            //  
            btnBoChon.BorderColor = Color.FromArgb(14, 165, 233);
            btnBoChon.BorderRadius = 6;
            btnBoChon.BorderSize = 1;
            btnBoChon.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            btnBoChon.Cursor = Cursors.Hand;
            btnBoChon.FillStyle = PrineVo.Controls.FlatFillStyle.Light;
            btnBoChon.FlatAppearance.BorderSize = 0;
            btnBoChon.FlatStyle = FlatStyle.Flat;
            btnBoChon.Font = new Font("Segoe UI", 9F);
            btnBoChon.ForeColor = Color.FromArgb(61, 70, 82);
            btnBoChon.HoverBorderColor = Color.FromArgb(12, 148, 209);
            btnBoChon.IconChar = FontAwesome.Sharp.IconChar.Square;
            btnBoChon.IconColor = Color.FromArgb(14, 165, 233);
            btnBoChon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnBoChon.IconSize = 14;
            btnBoChon.ImageAlign = ContentAlignment.MiddleLeft;
            btnBoChon.Location = new Point(658, 2);
            btnBoChon.Margin = new Padding(0, 2, 12, 0);
            btnBoChon.Name = "btnBoChon";
            btnBoChon.Padding = new Padding(8, 0, 10, 0);
            btnBoChon.Size = new Size(110, 30);
            btnBoChon.TabIndex = 3;
            btnBoChon.Text = "Bỏ chọn";
            btnBoChon.TextAlign = ContentAlignment.MiddleRight;
            btnBoChon.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBoChon.UseThemeColor = true;
            btnBoChon.UseVisualStyleBackColor = false;
            btnBoChon.Click += btnBoChon_Click;
            //  
            // lblDem  
            //  
            lblDem.AutoSize = true;
            lblDem.Font = new Font("Segoe UI", 9.75F);
            lblDem.ForeColor = Color.FromArgb(71, 85, 105);
            lblDem.Location = new Point(780, 8);
            lblDem.Margin = new Padding(0, 8, 0, 0);
            lblDem.Name = "lblDem";
            lblDem.Size = new Size(0, 17);
            lblDem.TabIndex = 4;
            //  
            // flpQuet  
            //  
            flpQuet.AutoSize = true;
            flpQuet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpQuet.BackColor = Color.FromArgb(240, 247, 255);
            flpQuet.Controls.Add(lblQuet);
            flpQuet.Controls.Add(txtQuet);
            flpQuet.Controls.Add(lblKetQuaQuet);
            flpQuet.Dock = DockStyle.Top;
            flpQuet.Location = new Point(0, 90);
            flpQuet.Name = "flpQuet";
            flpQuet.Padding = new Padding(12, 8, 12, 8);
            flpQuet.Size = new Size(1380, 50);
            flpQuet.TabIndex = 1;
            //  
            // lblQuet  
            //  
            lblQuet.AutoSize = true;
            lblQuet.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
            lblQuet.ForeColor = Color.FromArgb(30, 41, 59);
            lblQuet.Location = new Point(12, 16);
            lblQuet.Margin = new Padding(0, 8, 10, 0);
            lblQuet.Name = "lblQuet";
            lblQuet.Size = new Size(250, 17);
            lblQuet.TabIndex = 0;
            lblQuet.Text = "Quét / gõ mã tấm, Enter = xác nhận xong:";
            //  
            // txtQuet  
            //  
            txtQuet.BackColor = Color.White;
            txtQuet.BorderColor = Color.FromArgb(14, 165, 233);
            txtQuet.BorderRadius = 6;
            txtQuet.BorderThickness = 1F;
            txtQuet.FocusBorderColor = Color.Empty;
            txtQuet.Location = new Point(272, 8);
            txtQuet.Margin = new Padding(0, 0, 12, 0);
            txtQuet.Name = "txtQuet";
            txtQuet.Padding = new Padding(12, 8, 30, 8);
            txtQuet.PlaceholderText = "T2611-0001";
            txtQuet.Size = new Size(240, 34);
            txtQuet.TabIndex = 1;
            //  
            // lblKetQuaQuet  
            //  
            lblKetQuaQuet.AutoSize = true;
            lblKetQuaQuet.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
            lblKetQuaQuet.ForeColor = Color.FromArgb(71, 85, 105);
            lblKetQuaQuet.Location = new Point(524, 16);
            lblKetQuaQuet.Margin = new Padding(0, 8, 0, 0);
            lblKetQuaQuet.Name = "lblKetQuaQuet";
            lblKetQuaQuet.Size = new Size(0, 17);
            lblKetQuaQuet.TabIndex = 2;
            //  
            // flpFilter  
            //  
            flpFilter.AutoSize = true;
            flpFilter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flpFilter.BackColor = Color.White;
            flpFilter.Controls.Add(cboCongDoan);
            flpFilter.Controls.Add(cboCheDo);
            flpFilter.Controls.Add(btnLayDuLieu);
            flpFilter.Controls.Add(btnXong);
            flpFilter.Controls.Add(btnBoXacNhan);
            flpFilter.Dock = DockStyle.Top;
            flpFilter.Location = new Point(0, 0);
            flpFilter.Name = "flpFilter";
            flpFilter.Padding = new Padding(12, 10, 12, 10);
            flpFilter.Size = new Size(1380, 90);
            flpFilter.TabIndex = 0;
            //  
            // cboCongDoan  
            //  
            cboCongDoan.aaCodeWidth = 0;
            cboCongDoan.aaLabel = "Công đoạn";
            cboCongDoan.aaLabelWidth = 200;
            cboCongDoan.aaParaNameFilter = null;
            cboCongDoan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboCongDoan.BackColor = Color.White;
            cboCongDoan.FetchOnCascade = true;
            cboCongDoan.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboCongDoan.Label = "Công đoạn";
            cboCongDoan.LabelHorizontal = true;
            cboCongDoan.Location = new Point(12, 10);
            cboCongDoan.Margin = new Padding(0, 0, 12, 0);
            cboCongDoan.Name = "cboCongDoan";
            cboCongDoan.Size = new Size(240, 60);
            cboCongDoan.TabIndex = 0;
            //  
            // cboCheDo  
            //  
            cboCheDo.aaCodeWidth = 0;
            cboCheDo.aaLabel = "Hiện tấm";
            cboCheDo.aaLabelWidth = 200;
            cboCheDo.aaParaNameFilter = null;
            cboCheDo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboCheDo.BackColor = Color.White;
            cboCheDo.FetchOnCascade = true;
            cboCheDo.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboCheDo.Label = "Hiện tấm";
            cboCheDo.LabelHorizontal = true;
            cboCheDo.Location = new Point(264, 10);
            cboCheDo.Margin = new Padding(0, 0, 12, 0);
            cboCheDo.Name = "cboCheDo";
            cboCheDo.Size = new Size(260, 60);
            cboCheDo.TabIndex = 1;
            //  
            // btnLayDuLieu  
            //  
            btnLayDuLieu.BackColor = Color.White;
            btnLayDuLieu.BorderColor = Color.FromArgb(213, 219, 225);
            btnLayDuLieu.BorderRadius = 6;
            btnLayDuLieu.BorderSize = 1;
            btnLayDuLieu.Cursor = Cursors.Hand;
            btnLayDuLieu.FlatAppearance.BorderSize = 0;
            btnLayDuLieu.FlatStyle = FlatStyle.Flat;
            btnLayDuLieu.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnLayDuLieu.ForeColor = Color.FromArgb(27, 33, 41);
            btnLayDuLieu.IconChar = FontAwesome.Sharp.IconChar.ArrowsRotate;
            btnLayDuLieu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnLayDuLieu.IconSize = 16;
            btnLayDuLieu.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnLayDuLieu.Location = new Point(536, 36);
            btnLayDuLieu.Margin = new Padding(0, 26, 12, 0);
            btnLayDuLieu.Name = "btnLayDuLieu";
            btnLayDuLieu.Padding = new Padding(10, 0, 10, 0);
            btnLayDuLieu.Size = new Size(150, 34);
            btnLayDuLieu.TabIndex = 2;
            btnLayDuLieu.Text = "Lấy dữ liệu";
            btnLayDuLieu.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLayDuLieu.UseVisualStyleBackColor = false;
            btnLayDuLieu.Variant = FontAwesome.Sharp.ButtonVariant.Chip;
            btnLayDuLieu.Click += btnLayDuLieu_Click;
            //  
            // btnXong  
            //  
            btnXong.BackColor = Color.FromArgb(10, 126, 180);
            btnXong.BorderColor = Color.FromArgb(10, 126, 180);
            btnXong.BorderRadius = 6;
            btnXong.BorderSize = 1;
            btnXong.Cursor = Cursors.Hand;
            btnXong.FlatAppearance.BorderSize = 0;
            btnXong.FlatStyle = FlatStyle.Flat;
            btnXong.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnXong.ForeColor = Color.White;
            btnXong.IconChar = FontAwesome.Sharp.IconChar.CheckDouble;
            btnXong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnXong.IconSize = 16;
            btnXong.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnXong.Location = new Point(698, 36);
            btnXong.Margin = new Padding(0, 26, 12, 0);
            btnXong.Name = "btnXong";
            btnXong.Padding = new Padding(10, 0, 10, 0);
            btnXong.Size = new Size(220, 34);
            btnXong.TabIndex = 3;
            btnXong.Text = "Xác nhận xong (F9)";
            btnXong.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXong.UseVisualStyleBackColor = false;
            btnXong.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            btnXong.Click += btnXong_Click;
            //  
            // btnBoXacNhan  
            //  
            btnBoXacNhan.BackColor = Color.White;
            btnBoXacNhan.BorderColor = Color.FromArgb(213, 219, 225);
            btnBoXacNhan.BorderRadius = 6;
            btnBoXacNhan.BorderSize = 1;
            btnBoXacNhan.Cursor = Cursors.Hand;
            btnBoXacNhan.FlatAppearance.BorderSize = 0;
            btnBoXacNhan.FlatStyle = FlatStyle.Flat;
            btnBoXacNhan.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnBoXacNhan.ForeColor = Color.FromArgb(27, 33, 41);
            btnBoXacNhan.IconChar = FontAwesome.Sharp.IconChar.RotateLeft;
            btnBoXacNhan.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnBoXacNhan.IconSize = 16;
            btnBoXacNhan.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnBoXacNhan.Location = new Point(930, 36);
            btnBoXacNhan.Margin = new Padding(0, 26, 12, 0);
            btnBoXacNhan.Name = "btnBoXacNhan";
            btnBoXacNhan.Padding = new Padding(10, 0, 10, 0);
            btnBoXacNhan.Size = new Size(180, 34);
            btnBoXacNhan.TabIndex = 4;
            btnBoXacNhan.Text = "Bỏ xác nhận";
            btnBoXacNhan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBoXacNhan.UseVisualStyleBackColor = false;
            btnBoXacNhan.Variant = FontAwesome.Sharp.ButtonVariant.Chip;
            btnBoXacNhan.Click += btnBoXacNhan_Click;
            //  
            // S06F_XacNhanCongDoanKinh  
            //  
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1400, 780);
            Controls.Add(pnlBody);
            Name = "S06F_XacNhanCongDoanKinh";
            Text = "Xác nhận công đoạn kính";
            Controls.SetChildIndex(pnlBody, 0);
            pnlBody.ResumeLayout(false);
            pnlBody.PerformLayout();
            pnlLuoi.ResumeLayout(false);
            pnlLuoi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            flpGridTool.ResumeLayout(false);
            flpGridTool.PerformLayout();
            flpQuet.ResumeLayout(false);
            flpQuet.PerformLayout();
            flpFilter.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        private Panel pnlBody;
        private Panel pnlLuoi;
        private PrineVo.FlatGrid g;
        private PrineVo.Controls.CustomFlowLayoutPanel flpGridTool;
        private PrineVo.Controls.ModernSearchBox txtSearch;
        private PrineVo.AdaCheckBox chkChiSanSang;
        private PrineVo.Controls.FlatButton btnChonHet;
        private PrineVo.Controls.FlatButton btnBoChon;
        private Label lblDem;
        private PrineVo.Controls.CustomFlowLayoutPanel flpQuet;
        private Label lblQuet;
        private PrineVo.Controls.ModernSearchBox txtQuet;
        private Label lblKetQuaQuet;
        private PrineVo.Controls.CustomFlowLayoutPanel flpFilter;
        private PrineVo.SydaraComboBox cboCongDoan;
        private PrineVo.SydaraComboBox cboCheDo;
        private FontAwesome.Sharp.NormalButton btnLayDuLieu;
        private FontAwesome.Sharp.NormalButton btnXong;
        private FontAwesome.Sharp.NormalButton btnBoXacNhan;
    }
}
