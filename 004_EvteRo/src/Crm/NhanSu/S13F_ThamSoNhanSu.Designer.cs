using PrineVo.Controls;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Phần thiết kế giao diện tham số nhân sự.
    /// </summary>
    partial class S13F_ThamSoNhanSu
    {
        /// <summary>
        /// Các thành phần chính.
        /// </summary>
        private System.Windows.Forms.Panel pnlTrang;
        private PrineVo.Controls.SydaraFieldStack stkTrang;
        private SydaraFieldGrid fgrBaoHiem;
        private SydaraFieldGrid fgrThue;
        private SydaraFieldGrid fgrPhep;
        private PrineVo.SydaraNumber txtTyLeBHXH;
        private PrineVo.SydaraNumber txtTyLeCtyBHXH;
        private PrineVo.SydaraNumber txtTyLeBHYT;
        private PrineVo.SydaraNumber txtTyLeCtyBHYT;
        private PrineVo.SydaraNumber txtTyLeBHTN;
        private PrineVo.SydaraNumber txtTyLeCtyBHTN;
        private PrineVo.SydaraNumber txtTranLuongBH;
        private PrineVo.SydaraNumber txtGiamTruBanThan;
        private PrineVo.SydaraNumber txtGiamTruPhuThuoc;
        private PrineVo.SydaraNumber txtAnCaMienThue;
        private PrineVo.Controls.SydaraFieldGrid fgrKhauTru;
        private PrineVo.SydaraNumber txtNgayChiLuong;
        private PrineVo.SydaraComboBox cboKyKhaiTNCN;
        private PrineVo.SydaraNumber txtNguongKhauTru10;
        private PrineVo.SydaraNumber txtThueSuatKhauTru10;
        private PrineVo.SydaraNumber txtThueSuatKhongCuTru;
        private PrineVo.SydaraNumber txtPhepNam;
        private PrineVo.SydaraNumber txtThamNienMoi;
        private PrineVo.SydaraNumber txtThangHetHanPhepCu;
        private PrineVo.SydaraNumber txtPhepChuyenToiDa;
        private PrineVo.AdaCheckBox chkCanhBaoVuotPhep;
        private System.Windows.Forms.Label lblGhiChu;

        /// <summary>
        /// Biến thiết kế bắt buộc.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Xóa các tài nguyên đang sử dụng.
        /// </summary>
        /// <param name="disposing">Trả về giá trị True nếu cần xóa tài nguyên được quản lý; Ngược lại, trả về False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Khởi tạo các thành phần của form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTrang = new System.Windows.Forms.Panel();
            this.stkTrang = new PrineVo.Controls.SydaraFieldStack();
            this.fgrBaoHiem = new PrineVo.Controls.SydaraFieldGrid();
            this.fgrThue = new PrineVo.Controls.SydaraFieldGrid();
            this.fgrPhep = new PrineVo.Controls.SydaraFieldGrid();
            this.txtTyLeBHXH = new PrineVo.SydaraNumber();
            this.txtTyLeCtyBHXH = new PrineVo.SydaraNumber();
            this.txtTyLeBHYT = new PrineVo.SydaraNumber();
            this.txtTyLeCtyBHYT = new PrineVo.SydaraNumber();
            this.txtTyLeBHTN = new PrineVo.SydaraNumber();
            this.txtTyLeCtyBHTN = new PrineVo.SydaraNumber();
            this.txtTranLuongBH = new PrineVo.SydaraNumber();
            this.txtGiamTruBanThan = new PrineVo.SydaraNumber();
            this.txtGiamTruPhuThuoc = new PrineVo.SydaraNumber();
            this.txtAnCaMienThue = new PrineVo.SydaraNumber();
            this.txtPhepNam = new PrineVo.SydaraNumber();
            this.txtThamNienMoi = new PrineVo.SydaraNumber();
            this.txtThangHetHanPhepCu = new PrineVo.SydaraNumber();
            this.txtPhepChuyenToiDa = new PrineVo.SydaraNumber();
            this.chkCanhBaoVuotPhep = new PrineVo.AdaCheckBox();
            this.lblGhiChu = new System.Windows.Forms.Label();
            this.fgrKhauTru = new SydaraFieldGrid();
            this.txtNgayChiLuong = new PrineVo.SydaraNumber();
            this.cboKyKhaiTNCN = new PrineVo.SydaraComboBox();
            this.txtNguongKhauTru10 = new PrineVo.SydaraNumber();
            this.txtThueSuatKhauTru10 = new PrineVo.SydaraNumber();
            this.txtThueSuatKhongCuTru = new PrineVo.SydaraNumber();
            this.pnlTrang.SuspendLayout();
            this.stkTrang.SuspendLayout();
            this.fgrBaoHiem.SuspendLayout();
            this.fgrThue.SuspendLayout();
            this.fgrPhep.SuspendLayout();
            this.fgrKhauTru.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTrang
            // 
            this.pnlTrang.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTrang.AutoScroll = true;
            this.pnlTrang.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlTrang.Controls.Add(this.stkTrang);
            this.pnlTrang.Controls.Add(this.lblGhiChu);
            this.pnlTrang.Location = new System.Drawing.Point(0, 48);
            this.pnlTrang.Name = "pnlTrang";
            this.pnlTrang.Padding = new System.Windows.Forms.Padding(8);
            this.pnlTrang.Size = new System.Drawing.Size(1180, 562);
            this.pnlTrang.TabIndex = 10;
            // 
            // stkTrang
            // 
            this.stkTrang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stkTrang.Columns = 3;
            this.stkTrang.Controls.Add(this.fgrBaoHiem);
            this.stkTrang.Controls.Add(this.fgrThue);
            this.stkTrang.Controls.Add(this.fgrPhep);
            this.stkTrang.Controls.Add(this.fgrKhauTru);
            this.stkTrang.Gap = 6;
            this.stkTrang.Location = new System.Drawing.Point(8, 56);
            this.stkTrang.MinColumnWidth = 360;
            this.stkTrang.Name = "stkTrang";
            this.stkTrang.Size = new System.Drawing.Size(1164, 439);
            this.stkTrang.TabIndex = 0;
            // 
            // fgrBaoHiem
            // 
            this.fgrBaoHiem.BackColor = System.Drawing.Color.Transparent;
            this.fgrBaoHiem.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrBaoHiem.CardColor = System.Drawing.Color.White;
            this.fgrBaoHiem.Controls.Add(this.txtTyLeBHXH);
            this.fgrBaoHiem.Controls.Add(this.txtTyLeCtyBHXH);
            this.fgrBaoHiem.Controls.Add(this.txtTyLeBHYT);
            this.fgrBaoHiem.Controls.Add(this.txtTyLeCtyBHYT);
            this.fgrBaoHiem.Controls.Add(this.txtTyLeBHTN);
            this.fgrBaoHiem.Controls.Add(this.txtTyLeCtyBHTN);
            this.fgrBaoHiem.Controls.Add(this.txtTranLuongBH);
            this.fgrBaoHiem.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrBaoHiem.Location = new System.Drawing.Point(0, 0);
            this.fgrBaoHiem.MinColumnWidth = 150;
            this.fgrBaoHiem.Name = "fgrBaoHiem";
            this.fgrBaoHiem.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrBaoHiem.Size = new System.Drawing.Size(447, 439);
            this.fgrBaoHiem.TabIndex = 0;
            this.fgrBaoHiem.Title = "Bảo hiểm (tỷ lệ %)";
            this.fgrBaoHiem.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrBaoHiem.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtTyLeBHXH
            // 
            this.txtTyLeBHXH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeBHXH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeBHXH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeBHXH.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeBHXH, 2);
            this.txtTyLeBHXH.CustomFormat = "#,##0.##";
            this.txtTyLeBHXH.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeBHXH.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeBHXH.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeBHXH.Label = "BHXH người lao động";
            this.txtTyLeBHXH.LabelHorizontal = true;
            this.txtTyLeBHXH.Location = new System.Drawing.Point(16, 39);
            this.txtTyLeBHXH.Name = "txtTyLeBHXH";
            this.txtTyLeBHXH.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeBHXH.TabIndex = 0;
            // 
            // txtTyLeCtyBHXH
            // 
            this.txtTyLeCtyBHXH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeCtyBHXH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeCtyBHXH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeCtyBHXH.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeCtyBHXH, 2);
            this.txtTyLeCtyBHXH.CustomFormat = "#,##0.##";
            this.txtTyLeCtyBHXH.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeCtyBHXH.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeCtyBHXH.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeCtyBHXH.Label = "BHXH công ty";
            this.txtTyLeCtyBHXH.LabelHorizontal = true;
            this.txtTyLeCtyBHXH.Location = new System.Drawing.Point(16, 95);
            this.txtTyLeCtyBHXH.Name = "txtTyLeCtyBHXH";
            this.txtTyLeCtyBHXH.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeCtyBHXH.TabIndex = 1;
            // 
            // txtTyLeBHYT
            // 
            this.txtTyLeBHYT.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeBHYT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeBHYT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeBHYT.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeBHYT, 2);
            this.txtTyLeBHYT.CustomFormat = "#,##0.##";
            this.txtTyLeBHYT.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeBHYT.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeBHYT.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeBHYT.Label = "BHYT người lao động";
            this.txtTyLeBHYT.LabelHorizontal = true;
            this.txtTyLeBHYT.Location = new System.Drawing.Point(16, 151);
            this.txtTyLeBHYT.Name = "txtTyLeBHYT";
            this.txtTyLeBHYT.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeBHYT.TabIndex = 2;
            // 
            // txtTyLeCtyBHYT
            // 
            this.txtTyLeCtyBHYT.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeCtyBHYT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeCtyBHYT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeCtyBHYT.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeCtyBHYT, 2);
            this.txtTyLeCtyBHYT.CustomFormat = "#,##0.##";
            this.txtTyLeCtyBHYT.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeCtyBHYT.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeCtyBHYT.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeCtyBHYT.Label = "BHYT công ty";
            this.txtTyLeCtyBHYT.LabelHorizontal = true;
            this.txtTyLeCtyBHYT.Location = new System.Drawing.Point(16, 207);
            this.txtTyLeCtyBHYT.Name = "txtTyLeCtyBHYT";
            this.txtTyLeCtyBHYT.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeCtyBHYT.TabIndex = 3;
            // 
            // txtTyLeBHTN
            // 
            this.txtTyLeBHTN.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeBHTN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeBHTN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeBHTN.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeBHTN, 2);
            this.txtTyLeBHTN.CustomFormat = "#,##0.##";
            this.txtTyLeBHTN.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeBHTN.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeBHTN.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeBHTN.Label = "BHTN người lao động";
            this.txtTyLeBHTN.LabelHorizontal = true;
            this.txtTyLeBHTN.Location = new System.Drawing.Point(16, 263);
            this.txtTyLeBHTN.Name = "txtTyLeBHTN";
            this.txtTyLeBHTN.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeBHTN.TabIndex = 4;
            // 
            // txtTyLeCtyBHTN
            // 
            this.txtTyLeCtyBHTN.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTyLeCtyBHTN.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTyLeCtyBHTN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTyLeCtyBHTN.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTyLeCtyBHTN, 2);
            this.txtTyLeCtyBHTN.CustomFormat = "#,##0.##";
            this.txtTyLeCtyBHTN.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTyLeCtyBHTN.ForeColor = System.Drawing.Color.Black;
            this.txtTyLeCtyBHTN.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTyLeCtyBHTN.Label = "BHTN công ty";
            this.txtTyLeCtyBHTN.LabelHorizontal = true;
            this.txtTyLeCtyBHTN.Location = new System.Drawing.Point(16, 319);
            this.txtTyLeCtyBHTN.Name = "txtTyLeCtyBHTN";
            this.txtTyLeCtyBHTN.Size = new System.Drawing.Size(414, 50);
            this.txtTyLeCtyBHTN.TabIndex = 5;
            // 
            // txtTranLuongBH
            // 
            this.txtTranLuongBH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTranLuongBH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTranLuongBH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTranLuongBH.BackColor = System.Drawing.Color.White;
            this.fgrBaoHiem.SetColumnSpan(this.txtTranLuongBH, 2);
            this.txtTranLuongBH.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTranLuongBH.ForeColor = System.Drawing.Color.Black;
            this.txtTranLuongBH.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtTranLuongBH.Label = "Trần lương đóng BH";
            this.txtTranLuongBH.LabelHorizontal = true;
            this.txtTranLuongBH.Location = new System.Drawing.Point(16, 375);
            this.txtTranLuongBH.Name = "txtTranLuongBH";
            this.txtTranLuongBH.Size = new System.Drawing.Size(414, 50);
            this.txtTranLuongBH.TabIndex = 6;
            // 
            // fgrThue
            // 
            this.fgrThue.BackColor = System.Drawing.Color.Transparent;
            this.fgrThue.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrThue.CardColor = System.Drawing.Color.White;
            this.fgrThue.Controls.Add(this.txtGiamTruBanThan);
            this.fgrThue.Controls.Add(this.txtGiamTruPhuThuoc);
            this.fgrThue.Controls.Add(this.txtAnCaMienThue);
            this.fgrThue.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrThue.Location = new System.Drawing.Point(390, 0);
            this.fgrThue.MinColumnWidth = 150;
            this.fgrThue.Name = "fgrThue";
            this.fgrThue.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrThue.Size = new System.Drawing.Size(447, 215);
            this.fgrThue.TabIndex = 1;
            this.fgrThue.Title = "Thuế thu nhập cá nhân";
            this.fgrThue.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrThue.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtGiamTruBanThan
            // 
            this.txtGiamTruBanThan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiamTruBanThan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiamTruBanThan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiamTruBanThan.BackColor = System.Drawing.Color.White;
            this.fgrThue.SetColumnSpan(this.txtGiamTruBanThan, 2);
            this.txtGiamTruBanThan.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtGiamTruBanThan.ForeColor = System.Drawing.Color.Black;
            this.txtGiamTruBanThan.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtGiamTruBanThan.Label = "Giảm trừ bản thân";
            this.txtGiamTruBanThan.LabelHorizontal = true;
            this.txtGiamTruBanThan.Location = new System.Drawing.Point(16, 39);
            this.txtGiamTruBanThan.Name = "txtGiamTruBanThan";
            this.txtGiamTruBanThan.Size = new System.Drawing.Size(414, 50);
            this.txtGiamTruBanThan.TabIndex = 7;
            // 
            // txtGiamTruPhuThuoc
            // 
            this.txtGiamTruPhuThuoc.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGiamTruPhuThuoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtGiamTruPhuThuoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiamTruPhuThuoc.BackColor = System.Drawing.Color.White;
            this.fgrThue.SetColumnSpan(this.txtGiamTruPhuThuoc, 2);
            this.txtGiamTruPhuThuoc.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtGiamTruPhuThuoc.ForeColor = System.Drawing.Color.Black;
            this.txtGiamTruPhuThuoc.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtGiamTruPhuThuoc.Label = "Giảm trừ mỗi người phụ thuộc";
            this.txtGiamTruPhuThuoc.LabelHorizontal = true;
            this.txtGiamTruPhuThuoc.Location = new System.Drawing.Point(16, 95);
            this.txtGiamTruPhuThuoc.Name = "txtGiamTruPhuThuoc";
            this.txtGiamTruPhuThuoc.Size = new System.Drawing.Size(414, 50);
            this.txtGiamTruPhuThuoc.TabIndex = 8;
            // 
            // txtAnCaMienThue
            // 
            this.txtAnCaMienThue.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtAnCaMienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtAnCaMienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtAnCaMienThue.BackColor = System.Drawing.Color.White;
            this.fgrThue.SetColumnSpan(this.txtAnCaMienThue, 2);
            this.txtAnCaMienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtAnCaMienThue.ForeColor = System.Drawing.Color.Black;
            this.txtAnCaMienThue.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtAnCaMienThue.Label = "Ăn ca miễn thuế tối đa";
            this.txtAnCaMienThue.LabelHorizontal = true;
            this.txtAnCaMienThue.Location = new System.Drawing.Point(16, 151);
            this.txtAnCaMienThue.Name = "txtAnCaMienThue";
            this.txtAnCaMienThue.Size = new System.Drawing.Size(414, 50);
            this.txtAnCaMienThue.TabIndex = 9;
            // 
            // fgrKhauTru
            // 
            this.fgrKhauTru.BackColor = System.Drawing.Color.Transparent;
            this.fgrKhauTru.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrKhauTru.CardColor = System.Drawing.Color.White;
            this.fgrKhauTru.Controls.Add(this.txtNgayChiLuong);
            this.fgrKhauTru.Controls.Add(this.cboKyKhaiTNCN);
            this.fgrKhauTru.Controls.Add(this.txtNguongKhauTru10);
            this.fgrKhauTru.Controls.Add(this.txtThueSuatKhauTru10);
            this.fgrKhauTru.Controls.Add(this.txtThueSuatKhongCuTru);
            this.fgrKhauTru.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrKhauTru.Location = new System.Drawing.Point(0, 320);
            this.fgrKhauTru.MinColumnWidth = 150;
            this.fgrKhauTru.Name = "fgrKhauTru";
            this.fgrKhauTru.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrKhauTru.Size = new System.Drawing.Size(447, 270);
            this.fgrKhauTru.TabIndex = 3;
            this.fgrKhauTru.Title = "Chi trả & kê khai thuế TNCN";
            this.fgrKhauTru.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrKhauTru.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtNgayChiLuong
            // 
            this.txtNgayChiLuong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNgayChiLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNgayChiLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNgayChiLuong.BackColor = System.Drawing.Color.White;
            this.txtNgayChiLuong.CustomFormat = "0";
            this.txtNgayChiLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtNgayChiLuong.ForeColor = System.Drawing.Color.Black;
            this.txtNgayChiLuong.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtNgayChiLuong.Label = "Ngày chi lương";
            this.txtNgayChiLuong.LabelHorizontal = true;
            this.txtNgayChiLuong.Location = new System.Drawing.Point(16, 41);
            this.txtNgayChiLuong.Name = "txtNgayChiLuong";
            this.txtNgayChiLuong.Size = new System.Drawing.Size(197, 50);
            this.txtNgayChiLuong.TabIndex = 0;
            // 
            // cboKyKhaiTNCN
            // 
            this.cboKyKhaiTNCN.aaCodeWidth = 30;
            this.cboKyKhaiTNCN.aaLabel = "Kỳ khai mặc định";
            this.cboKyKhaiTNCN.aaLabelWidth = 200;
            this.cboKyKhaiTNCN.aaParaNameFilter = null;
            this.cboKyKhaiTNCN.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKyKhaiTNCN.BackColor = System.Drawing.Color.White;
            this.cboKyKhaiTNCN.FetchOnCascade = true;
            this.cboKyKhaiTNCN.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboKyKhaiTNCN.Label = "Kỳ khai mặc định";
            this.cboKyKhaiTNCN.LabelHorizontal = true;
            this.cboKyKhaiTNCN.Location = new System.Drawing.Point(233, 41);
            this.cboKyKhaiTNCN.Name = "cboKyKhaiTNCN";
            this.cboKyKhaiTNCN.Size = new System.Drawing.Size(197, 50);
            this.cboKyKhaiTNCN.TabIndex = 1;
            // 
            // txtNguongKhauTru10
            // 
            this.txtNguongKhauTru10.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNguongKhauTru10.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNguongKhauTru10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguongKhauTru10.BackColor = System.Drawing.Color.White;
            this.fgrKhauTru.SetColumnSpan(this.txtNguongKhauTru10, 2);
            this.txtNguongKhauTru10.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtNguongKhauTru10.ForeColor = System.Drawing.Color.Black;
            this.txtNguongKhauTru10.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtNguongKhauTru10.Label = "Ngưỡng mỗi lần chi phải khấu trừ 10%";
            this.txtNguongKhauTru10.LabelHorizontal = true;
            this.txtNguongKhauTru10.Location = new System.Drawing.Point(16, 96);
            this.txtNguongKhauTru10.Name = "txtNguongKhauTru10";
            this.txtNguongKhauTru10.Size = new System.Drawing.Size(414, 50);
            this.txtNguongKhauTru10.TabIndex = 2;
            // 
            // txtThueSuatKhauTru10
            // 
            this.txtThueSuatKhauTru10.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThueSuatKhauTru10.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThueSuatKhauTru10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThueSuatKhauTru10.BackColor = System.Drawing.Color.White;
            this.txtThueSuatKhauTru10.CustomFormat = "#,##0.##";
            this.txtThueSuatKhauTru10.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtThueSuatKhauTru10.ForeColor = System.Drawing.Color.Black;
            this.txtThueSuatKhauTru10.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtThueSuatKhauTru10.Label = "Diện 10% (%)";
            this.txtThueSuatKhauTru10.LabelHorizontal = true;
            this.txtThueSuatKhauTru10.Location = new System.Drawing.Point(16, 151);
            this.txtThueSuatKhauTru10.Name = "txtThueSuatKhauTru10";
            this.txtThueSuatKhauTru10.Size = new System.Drawing.Size(197, 50);
            this.txtThueSuatKhauTru10.TabIndex = 3;
            // 
            // txtThueSuatKhongCuTru
            // 
            this.txtThueSuatKhongCuTru.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThueSuatKhongCuTru.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThueSuatKhongCuTru.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThueSuatKhongCuTru.BackColor = System.Drawing.Color.White;
            this.txtThueSuatKhongCuTru.CustomFormat = "#,##0.##";
            this.txtThueSuatKhongCuTru.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtThueSuatKhongCuTru.ForeColor = System.Drawing.Color.Black;
            this.txtThueSuatKhongCuTru.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtThueSuatKhongCuTru.Label = "Không cư trú (%)";
            this.txtThueSuatKhongCuTru.LabelHorizontal = true;
            this.txtThueSuatKhongCuTru.Location = new System.Drawing.Point(233, 151);
            this.txtThueSuatKhongCuTru.Name = "txtThueSuatKhongCuTru";
            this.txtThueSuatKhongCuTru.Size = new System.Drawing.Size(197, 50);
            this.txtThueSuatKhongCuTru.TabIndex = 4;
            // 
            // fgrPhep
            // 
            this.fgrPhep.BackColor = System.Drawing.Color.Transparent;
            this.fgrPhep.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrPhep.CardColor = System.Drawing.Color.White;
            this.fgrPhep.Controls.Add(this.txtPhepNam);
            this.fgrPhep.Controls.Add(this.txtThamNienMoi);
            this.fgrPhep.Controls.Add(this.txtThangHetHanPhepCu);
            this.fgrPhep.Controls.Add(this.txtPhepChuyenToiDa);
            this.fgrPhep.Controls.Add(this.chkCanhBaoVuotPhep);
            this.fgrPhep.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrPhep.Location = new System.Drawing.Point(780, 0);
            this.fgrPhep.MinColumnWidth = 150;
            this.fgrPhep.Name = "fgrPhep";
            this.fgrPhep.Padding = new System.Windows.Forms.Padding(16, 12, 16, 14);
            this.fgrPhep.Size = new System.Drawing.Size(447, 305);
            this.fgrPhep.TabIndex = 2;
            this.fgrPhep.Title = "Phép năm";
            this.fgrPhep.TitleColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.fgrPhep.TitleFont = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            // 
            // txtPhepNam
            // 
            this.txtPhepNam.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPhepNam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPhepNam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPhepNam.BackColor = System.Drawing.Color.White;
            this.fgrPhep.SetColumnSpan(this.txtPhepNam, 2);
            this.txtPhepNam.CustomFormat = "#,##0.##";
            this.txtPhepNam.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtPhepNam.ForeColor = System.Drawing.Color.Black;
            this.txtPhepNam.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtPhepNam.Label = "Số ngày phép năm";
            this.txtPhepNam.LabelHorizontal = true;
            this.txtPhepNam.Location = new System.Drawing.Point(16, 39);
            this.txtPhepNam.Name = "txtPhepNam";
            this.txtPhepNam.Size = new System.Drawing.Size(414, 50);
            this.txtPhepNam.TabIndex = 10;
            // 
            // txtThamNienMoi
            // 
            this.txtThamNienMoi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThamNienMoi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThamNienMoi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThamNienMoi.BackColor = System.Drawing.Color.White;
            this.fgrPhep.SetColumnSpan(this.txtThamNienMoi, 2);
            this.txtThamNienMoi.CustomFormat = "#,##0.##";
            this.txtThamNienMoi.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtThamNienMoi.ForeColor = System.Drawing.Color.Black;
            this.txtThamNienMoi.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtThamNienMoi.Label = "Thâm niên cộng 1 ngày phép mỗi (năm)";
            this.txtThamNienMoi.LabelHorizontal = true;
            this.txtThamNienMoi.Location = new System.Drawing.Point(16, 95);
            this.txtThamNienMoi.Name = "txtThamNienMoi";
            this.txtThamNienMoi.Size = new System.Drawing.Size(414, 50);
            this.txtThamNienMoi.TabIndex = 11;
            // 
            // txtThangHetHanPhepCu
            // 
            this.txtThangHetHanPhepCu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThangHetHanPhepCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThangHetHanPhepCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThangHetHanPhepCu.BackColor = System.Drawing.Color.White;
            this.fgrPhep.SetColumnSpan(this.txtThangHetHanPhepCu, 2);
            this.txtThangHetHanPhepCu.CustomFormat = "#,##0.##";
            this.txtThangHetHanPhepCu.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtThangHetHanPhepCu.ForeColor = System.Drawing.Color.Black;
            this.txtThangHetHanPhepCu.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtThangHetHanPhepCu.Label = "Phép năm cũ dùng đến hết tháng";
            this.txtThangHetHanPhepCu.LabelHorizontal = true;
            this.txtThangHetHanPhepCu.Location = new System.Drawing.Point(16, 151);
            this.txtThangHetHanPhepCu.Name = "txtThangHetHanPhepCu";
            this.txtThangHetHanPhepCu.Size = new System.Drawing.Size(414, 50);
            this.txtThangHetHanPhepCu.TabIndex = 12;
            // 
            // txtPhepChuyenToiDa
            // 
            this.txtPhepChuyenToiDa.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPhepChuyenToiDa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPhepChuyenToiDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtPhepChuyenToiDa.BackColor = System.Drawing.Color.White;
            this.fgrPhep.SetColumnSpan(this.txtPhepChuyenToiDa, 2);
            this.txtPhepChuyenToiDa.CustomFormat = "#,##0.##";
            this.txtPhepChuyenToiDa.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtPhepChuyenToiDa.ForeColor = System.Drawing.Color.Black;
            this.txtPhepChuyenToiDa.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtPhepChuyenToiDa.Label = "Số ngày phép chuyển năm tối đa";
            this.txtPhepChuyenToiDa.LabelHorizontal = true;
            this.txtPhepChuyenToiDa.Location = new System.Drawing.Point(16, 207);
            this.txtPhepChuyenToiDa.Name = "txtPhepChuyenToiDa";
            this.txtPhepChuyenToiDa.Size = new System.Drawing.Size(414, 50);
            this.txtPhepChuyenToiDa.TabIndex = 13;
            // 
            // chkCanhBaoVuotPhep
            // 
            this.chkCanhBaoVuotPhep.aaLabel = "Cảnh báo khi xin phép vượt tồn";
            this.chkCanhBaoVuotPhep.BackColor = System.Drawing.Color.White;
            this.fgrPhep.SetColumnSpan(this.chkCanhBaoVuotPhep, 2);
            this.chkCanhBaoVuotPhep.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkCanhBaoVuotPhep.Label = "Cảnh báo khi xin phép vượt tồn";
            this.chkCanhBaoVuotPhep.Location = new System.Drawing.Point(16, 263);
            this.chkCanhBaoVuotPhep.Margin = new System.Windows.Forms.Padding(4);
            this.chkCanhBaoVuotPhep.Name = "chkCanhBaoVuotPhep";
            this.chkCanhBaoVuotPhep.Size = new System.Drawing.Size(414, 28);
            this.chkCanhBaoVuotPhep.TabIndex = 14;
            this.chkCanhBaoVuotPhep.Text = "Cảnh báo khi xin phép vượt tồn";
            this.chkCanhBaoVuotPhep.UseCustomBackColor = true;
            this.chkCanhBaoVuotPhep.UseCustomForeColor = true;
            this.chkCanhBaoVuotPhep.UseSelectable = true;
            this.chkCanhBaoVuotPhep.UseStyleColors = true;
            this.chkCanhBaoVuotPhep.UseVisualStyleBackColor = false;
            // 
            // lblGhiChu
            // 
            this.lblGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblGhiChu.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblGhiChu.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblGhiChu.Location = new System.Drawing.Point(12, 8);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Size = new System.Drawing.Size(1150, 44);
            this.lblGhiChu.TabIndex = 1;
            this.lblGhiChu.Text = "Các mức bảo hiểm, giảm trừ gia cảnh và biểu thuế thay đổi theo quy định từng thời kỳ: đối chiếu văn bản hiện" +
    " hành trước khi tính lương. Biểu thuế lũy tiến sửa ở danh mục Biểu thuế TNCN.";
            // 
            // S13F_ThamSoNhanSu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1180, 610);
            this.Controls.Add(this.pnlTrang);
            this.ShowHeaderLine = false;
            this.Name = "S13F_ThamSoNhanSu";
            this.Text = "Tham số nhân sự";
            this.Controls.SetChildIndex(this.pnlTrang, 0);
            this.pnlTrang.ResumeLayout(false);
            this.stkTrang.ResumeLayout(false);
            this.fgrBaoHiem.ResumeLayout(false);
            this.fgrThue.ResumeLayout(false);
            this.fgrPhep.ResumeLayout(false);
            this.fgrKhauTru.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
