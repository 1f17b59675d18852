namespace EvteRo.Crm.NhanSu
{
    partial class S13F_ToKhaiTNCN
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            components = new System.ComponentModel.Container();
            pnlNen = new System.Windows.Forms.Panel();
            pnlLoc = new System.Windows.Forms.Panel();
            flpLoc = new PrineVo.Controls.CustomFlowLayoutPanel();
            cboLoaiKy = new PrineVo.SydaraComboBox();
            txtKy = new PrineVo.SydaraNumber();
            txtNam = new PrineVo.SydaraNumber();
            btnLap = new FontAwesome.Sharp.NormalButton();
            lblPhienBan = new System.Windows.Forms.Label();
            lblTrangThai = new System.Windows.Forms.Label();
            pnlNut = new System.Windows.Forms.Panel();
            flpNut = new PrineVo.Controls.CustomFlowLayoutPanel();
            btnBoSung = new FontAwesome.Sharp.NormalButton();
            btnDaNop = new FontAwesome.Sharp.NormalButton();
            btnXoaNhap = new FontAwesome.Sharp.NormalButton();
            btnIn = new FontAwesome.Sharp.NormalButton();
            btnExcel = new FontAwesome.Sharp.NormalButton();
            btnExcelNV = new FontAwesome.Sharp.NormalButton();
            lblThongTin = new System.Windows.Forms.Label();
            gChiTieu = new PrineVo.FlatGrid();
            lblNhanVien = new System.Windows.Forms.Label();
            gNhanVien = new PrineVo.FlatGrid();
            lblChuThich = new System.Windows.Forms.Label();
            pnlLoc.SuspendLayout();
            flpLoc.SuspendLayout();
            pnlNut.SuspendLayout();
            flpNut.SuspendLayout();
            SuspendLayout();
            // 
            // pnlNen
            // 
            pnlNen.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlNen.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            pnlNen.Location = new System.Drawing.Point(0, 48);
            pnlNen.Name = "pnlNen";
            pnlNen.Size = new System.Drawing.Size(1300, 652);
            pnlNen.TabIndex = 0;
            // 
            // pnlLoc
            // 
            pnlLoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlLoc.BackColor = System.Drawing.Color.White;
            pnlLoc.Controls.Add(flpLoc);
            pnlLoc.Location = new System.Drawing.Point(0, 48);
            pnlLoc.Name = "pnlLoc";
            pnlLoc.Padding = new System.Windows.Forms.Padding(10, 4, 10, 0);
            pnlLoc.Size = new System.Drawing.Size(1300, 62);
            pnlLoc.TabIndex = 10;
            // 
            // flpLoc
            // 
            flpLoc.BackColor = System.Drawing.Color.White;
            flpLoc.Controls.Add(cboLoaiKy);
            flpLoc.Controls.Add(txtKy);
            flpLoc.Controls.Add(txtNam);
            flpLoc.Controls.Add(btnLap);
            flpLoc.Controls.Add(lblPhienBan);
            flpLoc.Controls.Add(lblTrangThai);
            flpLoc.Dock = System.Windows.Forms.DockStyle.Fill;
            flpLoc.Location = new System.Drawing.Point(10, 4);
            flpLoc.Name = "flpLoc";
            flpLoc.Size = new System.Drawing.Size(1280, 58);
            flpLoc.TabIndex = 0;
            flpLoc.WrapContents = false;
            // 
            // cboLoaiKy
            // 
            cboLoaiKy.aaCodeWidth = 30;
            cboLoaiKy.aaLabel = "Kỳ khai";
            cboLoaiKy.aaLabelWidth = 200;
            cboLoaiKy.aaParaNameFilter = null;
            cboLoaiKy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            cboLoaiKy.BackColor = System.Drawing.Color.White;
            cboLoaiKy.FetchOnCascade = true;
            cboLoaiKy.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            cboLoaiKy.Label = "Kỳ khai";
            cboLoaiKy.LabelHorizontal = true;
            cboLoaiKy.Location = new System.Drawing.Point(0, 3);
            cboLoaiKy.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            cboLoaiKy.Name = "cboLoaiKy";
            cboLoaiKy.Size = new System.Drawing.Size(140, 50);
            cboLoaiKy.TabIndex = 0;
            // 
            // txtKy
            // 
            txtKy.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtKy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtKy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtKy.BackColor = System.Drawing.Color.White;
            txtKy.CustomFormat = "0";
            txtKy.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            txtKy.ForeColor = System.Drawing.Color.Black;
            txtKy.FormatType = PrineVo.AdaTxtFormat.Int32;
            txtKy.Label = "Quý / tháng";
            txtKy.LabelHorizontal = true;
            txtKy.Location = new System.Drawing.Point(148, 3);
            txtKy.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            txtKy.Name = "txtKy";
            txtKy.Size = new System.Drawing.Size(100, 50);
            txtKy.TabIndex = 1;
            // 
            // txtNam
            // 
            txtNam.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtNam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtNam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtNam.BackColor = System.Drawing.Color.White;
            txtNam.CustomFormat = "0";
            txtNam.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            txtNam.ForeColor = System.Drawing.Color.Black;
            txtNam.FormatType = PrineVo.AdaTxtFormat.Int32;
            txtNam.Label = "Năm";
            txtNam.LabelHorizontal = true;
            txtNam.Location = new System.Drawing.Point(256, 3);
            txtNam.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            txtNam.Name = "txtNam";
            txtNam.Size = new System.Drawing.Size(90, 50);
            txtNam.TabIndex = 2;
            // 
            // btnLap
            // 
            btnLap.BackColor = System.Drawing.Color.White;
            btnLap.BorderRadius = 6;
            btnLap.Cursor = System.Windows.Forms.Cursors.Hand;
            btnLap.FlatAppearance.BorderSize = 0;
            btnLap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnLap.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnLap.IconChar = FontAwesome.Sharp.IconChar.Calculator;
            btnLap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnLap.IconSize = 15;
            btnLap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnLap.Location = new System.Drawing.Point(354, 22);
            btnLap.Margin = new System.Windows.Forms.Padding(0, 22, 6, 0);
            btnLap.Name = "btnLap";
            btnLap.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnLap.Size = new System.Drawing.Size(130, 30);
            btnLap.TabIndex = 3;
            btnLap.Text = "Lập tờ khai";
            btnLap.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnLap.UseVisualStyleBackColor = false;
            btnLap.Variant = FontAwesome.Sharp.ButtonVariant.Default;
            btnLap.Click += btnLap_Click;
            // 
            // lblPhienBan
            // 
            lblPhienBan.AutoSize = true;
            lblPhienBan.BackColor = System.Drawing.Color.FromArgb(224, 242, 254);
            lblPhienBan.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            lblPhienBan.ForeColor = System.Drawing.Color.FromArgb(7, 89, 133);
            lblPhienBan.Location = new System.Drawing.Point(496, 28);
            lblPhienBan.Margin = new System.Windows.Forms.Padding(6, 28, 0, 0);
            lblPhienBan.Name = "lblPhienBan";
            lblPhienBan.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            lblPhienBan.Size = new System.Drawing.Size(60, 19);
            lblPhienBan.TabIndex = 4;
            lblPhienBan.Text = "Mẫu";
            // 
            // lblTrangThai
            // 
            lblTrangThai.AutoSize = true;
            lblTrangThai.BackColor = System.Drawing.Color.FromArgb(241, 245, 249);
            lblTrangThai.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            lblTrangThai.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            lblTrangThai.Location = new System.Drawing.Point(562, 28);
            lblTrangThai.Margin = new System.Windows.Forms.Padding(6, 28, 0, 0);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            lblTrangThai.Size = new System.Drawing.Size(70, 19);
            lblTrangThai.TabIndex = 5;
            lblTrangThai.Text = "Chưa lập";
            // 
            // pnlNut
            // 
            pnlNut.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlNut.BackColor = System.Drawing.Color.White;
            pnlNut.Controls.Add(flpNut);
            pnlNut.Location = new System.Drawing.Point(0, 110);
            pnlNut.Name = "pnlNut";
            pnlNut.Padding = new System.Windows.Forms.Padding(10, 4, 10, 6);
            pnlNut.Size = new System.Drawing.Size(1300, 44);
            pnlNut.TabIndex = 11;
            // 
            // flpNut
            // 
            flpNut.BackColor = System.Drawing.Color.White;
            flpNut.Controls.Add(btnBoSung);
            flpNut.Controls.Add(btnDaNop);
            flpNut.Controls.Add(btnXoaNhap);
            flpNut.Controls.Add(btnIn);
            flpNut.Controls.Add(btnExcel);
            flpNut.Controls.Add(btnExcelNV);
            flpNut.Dock = System.Windows.Forms.DockStyle.Fill;
            flpNut.Location = new System.Drawing.Point(10, 4);
            flpNut.Name = "flpNut";
            flpNut.Size = new System.Drawing.Size(1280, 34);
            flpNut.TabIndex = 0;
            flpNut.WrapContents = false;
            // 
            // btnBoSung
            // 
            btnBoSung.BackColor = System.Drawing.Color.White;
            btnBoSung.BorderRadius = 6;
            btnBoSung.Cursor = System.Windows.Forms.Cursors.Hand;
            btnBoSung.FlatAppearance.BorderSize = 0;
            btnBoSung.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnBoSung.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnBoSung.IconChar = FontAwesome.Sharp.IconChar.FilePen;
            btnBoSung.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnBoSung.IconSize = 15;
            btnBoSung.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnBoSung.Location = new System.Drawing.Point(0, 2);
            btnBoSung.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnBoSung.Name = "btnBoSung";
            btnBoSung.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnBoSung.Size = new System.Drawing.Size(140, 30);
            btnBoSung.TabIndex = 0;
            btnBoSung.Text = "Lập bổ sung";
            btnBoSung.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnBoSung.UseVisualStyleBackColor = false;
            btnBoSung.Variant = FontAwesome.Sharp.ButtonVariant.Default;
            btnBoSung.Click += btnBoSung_Click;
            // 
            // btnDaNop
            // 
            btnDaNop.BackColor = System.Drawing.Color.White;
            btnDaNop.BorderRadius = 6;
            btnDaNop.Cursor = System.Windows.Forms.Cursors.Hand;
            btnDaNop.FlatAppearance.BorderSize = 0;
            btnDaNop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnDaNop.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnDaNop.IconChar = FontAwesome.Sharp.IconChar.CircleCheck;
            btnDaNop.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnDaNop.IconSize = 15;
            btnDaNop.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnDaNop.Location = new System.Drawing.Point(146, 2);
            btnDaNop.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnDaNop.Name = "btnDaNop";
            btnDaNop.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnDaNop.Size = new System.Drawing.Size(170, 30);
            btnDaNop.TabIndex = 1;
            btnDaNop.Text = "Đánh dấu đã nộp";
            btnDaNop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnDaNop.UseVisualStyleBackColor = false;
            btnDaNop.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            btnDaNop.Click += btnDaNop_Click;
            // 
            // btnXoaNhap
            // 
            btnXoaNhap.BackColor = System.Drawing.Color.White;
            btnXoaNhap.BorderRadius = 6;
            btnXoaNhap.Cursor = System.Windows.Forms.Cursors.Hand;
            btnXoaNhap.FlatAppearance.BorderSize = 0;
            btnXoaNhap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnXoaNhap.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnXoaNhap.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            btnXoaNhap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnXoaNhap.IconSize = 15;
            btnXoaNhap.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnXoaNhap.Location = new System.Drawing.Point(322, 2);
            btnXoaNhap.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnXoaNhap.Name = "btnXoaNhap";
            btnXoaNhap.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnXoaNhap.Size = new System.Drawing.Size(110, 30);
            btnXoaNhap.TabIndex = 2;
            btnXoaNhap.Text = "Xóa nháp";
            btnXoaNhap.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnXoaNhap.UseVisualStyleBackColor = false;
            btnXoaNhap.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            btnXoaNhap.Click += btnXoaNhap_Click;
            // 
            // btnIn
            // 
            btnIn.BackColor = System.Drawing.Color.White;
            btnIn.BorderRadius = 6;
            btnIn.Cursor = System.Windows.Forms.Cursors.Hand;
            btnIn.FlatAppearance.BorderSize = 0;
            btnIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnIn.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnIn.IconChar = FontAwesome.Sharp.IconChar.Print;
            btnIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnIn.IconSize = 15;
            btnIn.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnIn.Location = new System.Drawing.Point(438, 2);
            btnIn.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnIn.Name = "btnIn";
            btnIn.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnIn.Size = new System.Drawing.Size(120, 30);
            btnIn.TabIndex = 3;
            btnIn.Text = "In tờ khai";
            btnIn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnIn.UseVisualStyleBackColor = false;
            btnIn.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            btnIn.Click += btnIn_Click;
            // 
            // btnExcel
            // 
            btnExcel.BackColor = System.Drawing.Color.White;
            btnExcel.BorderRadius = 6;
            btnExcel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnExcel.FlatAppearance.BorderSize = 0;
            btnExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExcel.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnExcel.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            btnExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnExcel.IconSize = 15;
            btnExcel.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnExcel.Location = new System.Drawing.Point(564, 2);
            btnExcel.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnExcel.Name = "btnExcel";
            btnExcel.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnExcel.Size = new System.Drawing.Size(120, 30);
            btnExcel.TabIndex = 4;
            btnExcel.Text = "Excel tờ khai";
            btnExcel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnExcel.UseVisualStyleBackColor = false;
            btnExcel.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            btnExcel.Click += btnExcel_Click;
            // 
            // btnExcelNV
            // 
            btnExcelNV.BackColor = System.Drawing.Color.White;
            btnExcelNV.BorderRadius = 6;
            btnExcelNV.Cursor = System.Windows.Forms.Cursors.Hand;
            btnExcelNV.FlatAppearance.BorderSize = 0;
            btnExcelNV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExcelNV.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            btnExcelNV.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            btnExcelNV.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnExcelNV.IconSize = 15;
            btnExcelNV.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            btnExcelNV.Location = new System.Drawing.Point(690, 2);
            btnExcelNV.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            btnExcelNV.Name = "btnExcelNV";
            btnExcelNV.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            btnExcelNV.Size = new System.Drawing.Size(150, 30);
            btnExcelNV.TabIndex = 5;
            btnExcelNV.Text = "Excel nhân viên";
            btnExcelNV.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnExcelNV.UseVisualStyleBackColor = false;
            btnExcelNV.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            btnExcelNV.Click += btnExcelNV_Click;
            // 
            // lblThongTin
            // 
            lblThongTin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblThongTin.AutoEllipsis = true;
            lblThongTin.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            lblThongTin.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            lblThongTin.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            lblThongTin.Location = new System.Drawing.Point(10, 158);
            lblThongTin.Name = "lblThongTin";
            lblThongTin.Size = new System.Drawing.Size(1280, 50);
            lblThongTin.TabIndex = 20;
            lblThongTin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gChiTieu
            // 
            gChiTieu.AllowAddNew = false;
            gChiTieu.AllowDelete = false;
            gChiTieu.AllowEditing = false;
            gChiTieu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            gChiTieu.Location = new System.Drawing.Point(10, 212);
            gChiTieu.Name = "gChiTieu";
            gChiTieu.Size = new System.Drawing.Size(850, 456);
            gChiTieu.TabIndex = 21;
            // 
            // lblNhanVien
            // 
            lblNhanVien.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblNhanVien.AutoEllipsis = true;
            lblNhanVien.BackColor = System.Drawing.Color.White;
            lblNhanVien.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            lblNhanVien.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            lblNhanVien.Location = new System.Drawing.Point(870, 212);
            lblNhanVien.Name = "lblNhanVien";
            lblNhanVien.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            lblNhanVien.Size = new System.Drawing.Size(420, 28);
            lblNhanVien.TabIndex = 22;
            lblNhanVien.Text = "Nhân viên cấu thành chỉ tiêu";
            lblNhanVien.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gNhanVien
            // 
            gNhanVien.AllowAddNew = false;
            gNhanVien.AllowDelete = false;
            gNhanVien.AllowEditing = false;
            gNhanVien.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gNhanVien.Location = new System.Drawing.Point(870, 240);
            gNhanVien.Name = "gNhanVien";
            gNhanVien.Size = new System.Drawing.Size(420, 428);
            gNhanVien.TabIndex = 23;
            // 
            // lblChuThich
            // 
            lblChuThich.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblChuThich.AutoEllipsis = true;
            lblChuThich.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            lblChuThich.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblChuThich.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            lblChuThich.Location = new System.Drawing.Point(10, 672);
            lblChuThich.Name = "lblChuThich";
            lblChuThich.Size = new System.Drawing.Size(1280, 22);
            lblChuThich.TabIndex = 24;
            lblChuThich.Text = "Số liệu lấy từ các đợt chi đã ghi nhận có ngày chi trong kỳ. Kỳ đến quý 2/2026 dùng mẫu Thông tư 80/2021, từ quý 3/2026 dùng mẫu Thông tư 89/2026 (chỉ khai quý). Đối chiếu với HTKK trước khi nộp.";
            lblChuThich.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // S13F_ToKhaiTNCN
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            ClientSize = new System.Drawing.Size(1300, 700);
            Controls.Add(pnlLoc);
            Controls.Add(pnlNut);
            Controls.Add(lblThongTin);
            Controls.Add(gChiTieu);
            Controls.Add(lblNhanVien);
            Controls.Add(gNhanVien);
            Controls.Add(lblChuThich);
            ShowHeaderLine = false;
            Controls.Add(pnlNen);
            Name = "S13F_ToKhaiTNCN";
            Text = "Tờ khai thuế TNCN 05/KK-TNCN";
            Controls.SetChildIndex(lblChuThich, 0);
            Controls.SetChildIndex(gNhanVien, 0);
            Controls.SetChildIndex(lblNhanVien, 0);
            Controls.SetChildIndex(gChiTieu, 0);
            Controls.SetChildIndex(lblThongTin, 0);
            Controls.SetChildIndex(pnlNut, 0);
            Controls.SetChildIndex(pnlLoc, 0);
            flpNut.ResumeLayout(false);
            pnlNut.ResumeLayout(false);
            flpLoc.ResumeLayout(false);
            flpLoc.PerformLayout();
            pnlLoc.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlNen;
        private System.Windows.Forms.Panel pnlLoc;
        private PrineVo.Controls.CustomFlowLayoutPanel flpLoc;
        private PrineVo.SydaraComboBox cboLoaiKy;
        private PrineVo.SydaraNumber txtKy;
        private PrineVo.SydaraNumber txtNam;
        private FontAwesome.Sharp.NormalButton btnLap;
        private System.Windows.Forms.Label lblPhienBan;
        private System.Windows.Forms.Label lblTrangThai;
        private System.Windows.Forms.Panel pnlNut;
        private PrineVo.Controls.CustomFlowLayoutPanel flpNut;
        private FontAwesome.Sharp.NormalButton btnBoSung;
        private FontAwesome.Sharp.NormalButton btnDaNop;
        private FontAwesome.Sharp.NormalButton btnXoaNhap;
        private FontAwesome.Sharp.NormalButton btnIn;
        private FontAwesome.Sharp.NormalButton btnExcel;
        private FontAwesome.Sharp.NormalButton btnExcelNV;
        private System.Windows.Forms.Label lblThongTin;
        private PrineVo.FlatGrid gChiTieu;
        private System.Windows.Forms.Label lblNhanVien;
        private PrineVo.FlatGrid gNhanVien;
        private System.Windows.Forms.Label lblChuThich;
    }
}
