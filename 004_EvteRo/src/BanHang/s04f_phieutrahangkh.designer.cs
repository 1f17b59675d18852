namespace EvteRo.BanHang
{
    partial class S04F_PhieuTraHangKH
    {
        private System.ComponentModel.IContainer components = null;

        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.SydaraNumber txtTongTien;
        //--Panel The VIP
        private System.Windows.Forms.Panel panTheVip;
        private PrineVo.SydaraNumber txtDiemTichLuy;
        private PrineVo.SydaraTextBox txtDienThoai1;
        private PrineVo.AdaAutoCompleteTextBox txtMaTheVip1;
        private PrineVo.AdaCheckBox chkSuDung;
        private PrineVo.SydaraNumber txtMucChietKhau;
        private PrineVo.DateEditor dtpNgayHetHan;
        private PrineVo.DateEditor dtpNgayPhatHanh;
        private PrineVo.SydaraTextBox txtDiaChi1;
        private PrineVo.SydaraTextBox txtTenKH1;
        private PrineVo.SydaraNumber txtMaTheVip;
        private System.Windows.Forms.Label Label21;
        private PrineVo.SydaraNumber txtTienCK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_PhieuTraHangKH));
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.panTheVip = new System.Windows.Forms.Panel();
            this.txtDiemTichLuy = new PrineVo.SydaraNumber();
            this.txtDienThoai1 = new PrineVo.SydaraTextBox();
            this.txtMaTheVip1 = new PrineVo.AdaAutoCompleteTextBox();
            this.chkSuDung = new PrineVo.AdaCheckBox();
            this.txtMucChietKhau = new PrineVo.SydaraNumber();
            this.dtpNgayHetHan = new PrineVo.DateEditor();
            this.dtpNgayPhatHanh = new PrineVo.DateEditor();
            this.txtDiaChi1 = new PrineVo.SydaraTextBox();
            this.txtTenKH1 = new PrineVo.SydaraTextBox();
            this.txtMaTheVip = new PrineVo.SydaraNumber();
            this.Label21 = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panTheVip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 638);
            this.pnlBottom.Size = new System.Drawing.Size(1240, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);

            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 422);

            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.panTheVip);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 380);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.panTheVip, 0);
            
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new System.Drawing.Size(1225, 380);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);

            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbllinebottom.Location = new System.Drawing.Point(0, 0);
            this.lbllinebottom.Size = new System.Drawing.Size(1240, 1);

            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(3, 1);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1219, 378);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.g_KeyDownEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(g_AfterAddRow);
            this.g.Click += new System.EventHandler(g_Click);

            //
            //flpBottomLeft
            //
            this.flpBottomLeft.Size = new System.Drawing.Size(840, 340);

            //
            //flpBottomRight
            //
            this.flpBottomRight.Location = new System.Drawing.Point(850, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(370, 340);

            //
            //flpTopLeft
            //
            this.flpTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
            this.flpTopLeft.Size = new System.Drawing.Size(861, 160);

            //
            //flpTopRight
            //
            this.flpTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.flpTopRight.Location = new System.Drawing.Point(869, 52);
            this.flpTopRight.Size = new System.Drawing.Size(366, 160);

            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(494, 5);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(206, 27);
            this.txtTienHang.TabIndex = 7;
            this.txtTienHang.Validated += new System.EventHandler(this.txtTienThue_Validated);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1003, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 27);
            this.txtTongTien.TabIndex = 9;
            // 
            // panTheVip
            // 
            this.panTheVip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panTheVip.Controls.Add(this.txtDiemTichLuy);
            this.panTheVip.Controls.Add(this.txtDienThoai1);
            this.panTheVip.Controls.Add(this.txtMaTheVip1);
            this.panTheVip.Controls.Add(this.chkSuDung);
            this.panTheVip.Controls.Add(this.txtMucChietKhau);
            this.panTheVip.Controls.Add(this.dtpNgayHetHan);
            this.panTheVip.Controls.Add(this.dtpNgayPhatHanh);
            this.panTheVip.Controls.Add(this.txtDiaChi1);
            this.panTheVip.Controls.Add(this.txtTenKH1);
            this.panTheVip.Controls.Add(this.txtMaTheVip);
            this.panTheVip.Controls.Add(this.Label21);
            this.panTheVip.Location = new System.Drawing.Point(401, 44);
            this.panTheVip.Name = "panTheVip";
            this.panTheVip.Size = new System.Drawing.Size(465, 224);
            this.panTheVip.TabIndex = 145;
            this.panTheVip.Visible = false;
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiemTichLuy.aaLabelWidth = 90;
            this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemTichLuy.AllowEdit = false;
            this.txtDiemTichLuy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtDiemTichLuy.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiemTichLuy.Label = "Điểm tích lũy";
            this.txtDiemTichLuy.Location = new System.Drawing.Point(6, 165);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.Size = new System.Drawing.Size(232, 25);
            this.txtDiemTichLuy.TabIndex = 15;
            this.txtDiemTichLuy.Tag = "N";
            // 
            // txtDienThoai1
            // 
            this.txtDienThoai1.aaForeColor = System.Drawing.Color.Gray;
            this.txtDienThoai1.aaLabelWidth = 90;
            this.txtDienThoai1.aaMultiline = false;
            this.txtDienThoai1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai1.AllowEdit = false;
            this.txtDienThoai1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienThoai1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai1.BackColor = System.Drawing.Color.White;
            this.txtDienThoai1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienThoai1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDienThoai1.Label = "Điện thoại";
            this.txtDienThoai1.Location = new System.Drawing.Point(6, 119);
            this.txtDienThoai1.MaxLength = 0;
            this.txtDienThoai1.Name = "txtDienThoai1";
            this.txtDienThoai1.Size = new System.Drawing.Size(449, 25);
            this.txtDienThoai1.TabIndex = 6;
            this.txtDienThoai1.Tag = "N";
            // 
            // txtMaTheVip1
            // 
            this.txtMaTheVip1.aaAutoFilter = true;
            this.txtMaTheVip1.aaColWidth = 150;
            this.txtMaTheVip1.aaDisplayValue = "Code";
            this.txtMaTheVip1.aaFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTheVip1.aaLabelWidth = 90;
            this.txtMaTheVip1.aaNameWidth = 0;
            this.txtMaTheVip1.aaParaNameFilter = null;
            this.txtMaTheVip1.aaText = "";
            this.txtMaTheVip1.aaTopSelect = 6;
            this.txtMaTheVip1.aaValueCode = "";
            this.txtMaTheVip1.aaValueName = "";
            this.txtMaTheVip1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip1.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.Label = "Tìm thẻ Vip";
            this.txtMaTheVip1.Location = new System.Drawing.Point(6, 27);
            this.txtMaTheVip1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.txtMaTheVip1.Name = "txtMaTheVip1";
            this.txtMaTheVip1.Size = new System.Drawing.Size(449, 24);
            this.txtMaTheVip1.TabIndex = 1;
            this.txtMaTheVip1.Tag = "N";
            this.txtMaTheVip1.Validated += new System.EventHandler(this.txtMaTheVip1_Validated);
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(98, 194);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(78, 24);
            this.chkSuDung.TabIndex = 10;
            this.chkSuDung.Tag = "N";
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = false;
            this.chkSuDung.UseCustomForeColor = false;
            this.chkSuDung.UseSelectable = false;
            this.chkSuDung.UseStyleColors = false;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaForeColor = System.Drawing.Color.Gray;
            this.txtMucChietKhau.aaLabelWidth = 90;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new System.Drawing.Point(244, 165);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.Size = new System.Drawing.Size(133, 25);
            this.txtMucChietKhau.TabIndex = 9;
            this.txtMucChietKhau.Tag = "N";
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaLabelWidth = 90;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(244, 142);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.Size = new System.Drawing.Size(211, 24);
            this.dtpNgayHetHan.TabIndex = 8;
            this.dtpNgayHetHan.Tag = "N";
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaLabelWidth = 90;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.Label = "Ngày P.Hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(6, 142);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(232, 24);
            this.dtpNgayPhatHanh.TabIndex = 7;
            this.dtpNgayPhatHanh.Tag = "N";
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtDiaChi1
            // 
            this.txtDiaChi1.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiaChi1.aaLabelWidth = 90;
            this.txtDiaChi1.aaMultiline = false;
            this.txtDiaChi1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi1.AllowEdit = false;
            this.txtDiaChi1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi1.BackColor = System.Drawing.Color.White;
            this.txtDiaChi1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiaChi1.Label = "Địa chỉ";
            this.txtDiaChi1.Location = new System.Drawing.Point(6, 96);
            this.txtDiaChi1.MaxLength = 0;
            this.txtDiaChi1.Name = "txtDiaChi1";
            this.txtDiaChi1.Size = new System.Drawing.Size(449, 25);
            this.txtDiaChi1.TabIndex = 5;
            this.txtDiaChi1.Tag = "N";
            // 
            // txtTenKH1
            // 
            this.txtTenKH1.aaForeColor = System.Drawing.Color.Gray;
            this.txtTenKH1.aaLabelWidth = 90;
            this.txtTenKH1.aaMultiline = false;
            this.txtTenKH1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH1.AllowEdit = false;
            this.txtTenKH1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenKH1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH1.BackColor = System.Drawing.Color.White;
            this.txtTenKH1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKH1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenKH1.Label = "Tên KH";
            this.txtTenKH1.Location = new System.Drawing.Point(6, 73);
            this.txtTenKH1.MaxLength = 0;
            this.txtTenKH1.Name = "txtTenKH1";
            this.txtTenKH1.Size = new System.Drawing.Size(449, 25);
            this.txtTenKH1.TabIndex = 4;
            this.txtTenKH1.Tag = "N";
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaTheVip.aaLabelWidth = 90;
            this.txtMaTheVip.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTheVip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip.Label = "Mã thẻ Vip";
            this.txtMaTheVip.Location = new System.Drawing.Point(6, 50);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.Size = new System.Drawing.Size(449, 25);
            this.txtMaTheVip.TabIndex = 2;
            this.txtMaTheVip.Tag = "";
            // 
            // Label21
            // 
            this.Label21.AutoSize = true;
            this.Label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label21.ForeColor = System.Drawing.Color.Blue;
            this.Label21.Location = new System.Drawing.Point(3, 5);
            this.Label21.Name = "Label21";
            this.Label21.Size = new System.Drawing.Size(116, 16);
            this.Label21.TabIndex = 14;
            this.Label21.Tag = "s";
            this.Label21.Text = "Thông tin thẻ Vip";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.aaLabelWidth = 95;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(720, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(267, 27);
            this.txtTienCK.TabIndex = 193;
            // 
            // S04F_PhieuTraHangKH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S04F_PhieuTraHangKH";
            this.Text = "PHIẾU NHẬP HÀNG BÁN BỊ TRẢ LẠI";
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panTheVip.ResumeLayout(false);
            this.panTheVip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
