using PrineVo.Forms;

namespace EvteRo.Pos_Kho
{
    partial class S01F_PhieuNhapKho
    {
        /// <summary>
        /// Biến cần thiết của trình thiết kế.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [global::PrineVo.Forms.FieldTLeft("KhoNhap", typeof(EvteRo.Lookup.Handlers.LookupKho), Label = "Kho hàng", Width = FieldWidth.Full)] 
        public PrineVo.SydaraComboBox cboKhoNhap { get; set; }

        [global::PrineVo.Forms.FieldTLeft("MaKH", typeof(EvteRo.Lookup.Handlers.LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Full)]
        public global::PrineVo.SydaraComboBox cboMaKH { get; set; } 
        [global::PrineVo.Forms.FieldTLeft("MaDA", typeof(EvteRo.Lookup.Handlers.LookupDuAn), Label= "Dự án", Width = FieldWidth.Full)]
        public PrineVo.SydaraComboBox cboMaDA { get; set; }
        [global::PrineVo.Forms.FieldTLeft("MaHopDong", typeof(EvteRo.Lookup.Handlers.LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Full)]
        public PrineVo.SydaraComboBox cboMaHopDong { get; set; }
        [global::PrineVo.Forms.FieldTLeft("MaBP", typeof(EvteRo.Lookup.Handlers.LookupBoPhan), Label = "Bộ phận", Width = FieldWidth.Full)]
        public PrineVo.SydaraComboBox cboMaBP { get; set; }
        [global::PrineVo.Forms.FieldTLeft("MaBG", typeof(EvteRo.Lookup.Handlers.LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Full)]
        public PrineVo.SydaraComboBox cboMaBG { get; set; } 
        [global::PrineVo.Forms.FieldTLeft("MaNV", typeof(EvteRo.Lookup.Handlers.LookupNhanVien), Label = "NV Nhận", Width = FieldWidth.Full)]
        public PrineVo.SydaraComboBox cboMaNV { get; set; } 
        [global::PrineVo.Forms.FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double )]
        public PrineVo.TextEditor txtGhiChu { get; set; }
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public PrineVo.DateTimeEditor dtpNgayLap {  get; set; }
        [FieldTRight("LoaiCT", typeof(EvteRo.Lookup.Handlers.LookupLoaiCTNhapKho), Label = "Loại C.từ", Width = FieldWidth.Double)]
        public PrineVo.SydaraComboBox cboLoaiCT {  get; set; }


        [FieldTRight("TrangThaiCT", typeof(EvteRo.Lookup.Handlers.LookupTrangThaiNK), Label = "Trạng thái", Width = FieldWidth.Double)]
        public PrineVo.SydaraComboBox cboTrangThaiCT { get; set; }

         
      
        [FieldBLeft("NVGiaoHang", typeof(EvteRo.Lookup.Handlers.LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.Double)]

        public PrineVo.SydaraComboBox cboNVGiaoHang { get; set; } 

        [global::PrineVo.Forms.FieldBLeft("Buyer", typeof(EvteRo.Lookup.Handlers.LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.Double)]
        public PrineVo.SydaraComboBox cboBuyer {  get; set; }

        [global::PrineVo.Forms.FieldBLeft("MaNVLap", typeof(EvteRo.Lookup.Handlers.LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Double)]
        public PrineVo.SydaraComboBox cboMaNVLap {  get; set; }
        [global::PrineVo.Forms.FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtNguoiLienHe { get; set; }

        [global::PrineVo.Forms.FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField1 {  get; set; } 

        [global::PrineVo.Forms.FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField2 {  get; set; } 
        [global::PrineVo.Forms.FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField3 {   get; set; }
        [global::PrineVo.Forms.FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public PrineVo.DateTimeEditor dtpNgayHT {  get; set; }
       
        [global::PrineVo.Forms.FieldBRight("MaTien", typeof(EvteRo.Lookup.Handlers.LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public PrineVo.SydaraComboBox cboMaTien {  get; set; } 

        [global::PrineVo.Forms.FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtMaCNBP {  get; set; } 

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public PrineVo.AdaCheckBox chkKhoaSo {  get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField4 {  get; set; }

        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public PrineVo.TextEditor txtField5 {  get; set; }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.scanBox = new EvteRo.BanHang.BanLeV2.PosScanBox();
            this.grbSerial = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.txtSerial = new PrineVo.TextEditor();
            this.cboHHSerial = new PrineVo.SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grbSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 224);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 410);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 368);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 368);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            //
            // g
            // 
            this.g.aaColNotNull = "MaHang,ID1";
            this.g.Location = new System.Drawing.Point(10, 38);
            this.g.Size = new System.Drawing.Size(1200, 302);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(36, 1);
            this.pnTop.Size = new System.Drawing.Size(1200, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 222);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(832, 360);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(841, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 358);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 150;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.Money;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(886, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(341, 26);
            this.txtTongTien.TabIndex = 87;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.aaLabelWidth = 150;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(535, 6);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new System.Drawing.Size(292, 26);
            this.txtTongSL.TabIndex = 88;

            // 
            // scanBox
            // 
            this.scanBox.Location = new System.Drawing.Point(4, 5);
            this.scanBox.Margin = new System.Windows.Forms.Padding(0);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new System.Drawing.Size(490, 30);
            this.scanBox.TabIndex = 10002;
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.scanBox);
            this.grbSerial.Controls.Add(this.txtSerial);
            this.grbSerial.Controls.Add(this.cboHHSerial);
            this.grbSerial.Location = new System.Drawing.Point(0, -4);
            this.grbSerial.Name = "grbSerial";
            this.grbSerial.Size = new System.Drawing.Size(1223, 40);
            this.grbSerial.TabIndex = 323;
            this.grbSerial.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new System.Drawing.Point(505, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // txtSerial
            // 
            this.txtSerial.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.txtSerial.aaMultiline = false;
            this.txtSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSerial.BackColor = System.Drawing.Color.White;
            this.txtSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSerial.Label = "Quét SeriNo";
            this.txtSerial.Location = new System.Drawing.Point(719, 10);
            this.txtSerial.MaxLength = 0;
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.PasswordChar = '\0';
            this.txtSerial.Size = new System.Drawing.Size(253, 26);
            this.txtSerial.TabIndex = 319;
            this.txtSerial.Visible = false;
            // 
            // cboHHSerial
            // 
            this.cboHHSerial.aaCodeWidth = 120;
            this.cboHHSerial.aaLabel = "Mã hàng";
            this.cboHHSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboHHSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHHSerial.BackColor = System.Drawing.Color.Transparent;
            this.cboHHSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboHHSerial.Label = "Mã hàng";
            this.cboHHSerial.Location = new System.Drawing.Point(973, 11);
            this.cboHHSerial.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboHHSerial.Name = "cboHHSerial";
            this.cboHHSerial.Size = new System.Drawing.Size(242, 25);
            this.cboHHSerial.TabIndex = 318;
            this.cboHHSerial.Visible = false;
            // 
            // S01F_PhieuNhapKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S01F_PhieuNhapKho";
            this.Text = "PHIẾU NHẬP KHO";
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);

        }

        private string GetSelectedMaBG()
        { return cboMaBG?.SelectedValue; }
        private string GetSelectedKhoNhap()
        { return cboKhoNhap?.SelectedValue; }

        #endregion

        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private EvteRo.BanHang.BanLeV2.PosScanBox scanBox;
        private System.Windows.Forms.GroupBox grbSerial;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private PrineVo.TextEditor txtSerial;
        private PrineVo.SydaraComboBox cboHHSerial;
    }
}
