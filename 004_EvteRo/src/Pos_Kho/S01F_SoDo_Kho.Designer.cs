using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.Pos_Kho
{
    partial class S01F_SoDo_Kho
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.pnlLegendFull = new System.Windows.Forms.Panel();
            this.lblLegendFull = new System.Windows.Forms.Label();
            this.pnlLegendHigh = new System.Windows.Forms.Panel();
            this.lblLegendHigh = new System.Windows.Forms.Label();
            this.pnlLegendMedium = new System.Windows.Forms.Panel();
            this.lblLegendMedium = new System.Windows.Forms.Label();
            this.pnlLegendLow = new System.Windows.Forms.Panel();
            this.lblLegendLow = new System.Windows.Forms.Label();
            this.cboMaKho = new PrineVo.SydaraComboBox();

            this.tlpContent = new System.Windows.Forms.TableLayoutPanel();
            this.pnlDiagram = new System.Windows.Forms.Panel();
            this.lblEmptyDiagram = new System.Windows.Forms.Label();
            this.flpMain = new System.Windows.Forms.FlowLayoutPanel();
            this.grpSelectedViTri = new System.Windows.Forms.Panel();
            this.lblNoSelection = new System.Windows.Forms.Label();
            this.btnLuuViTri = new FontAwesome.Sharp.NormalButton();
            this.btnXemHangTon = new FontAwesome.Sharp.NormalButton();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtSLTonToiDa = new PrineVo.SydaraNumber();
            this.txtSLTon = new PrineVo.SydaraNumber();
            this.txtTenViTri = new PrineVo.SydaraTextBox();
            this.txtMaViTri = new PrineVo.SydaraTextBox();
            this.txtMaKe = new PrineVo.SydaraTextBox();
            this.txtMaTang = new PrineVo.SydaraTextBox();
            this.txtMaDay = new PrineVo.SydaraTextBox();
            this.pnlFilter.SuspendLayout();
            this.tlpContent.SuspendLayout();
            this.pnlDiagram.SuspendLayout();
            this.grpSelectedViTri.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(1340, 8);
            this.btnESC.Size = new System.Drawing.Size(88, 38);

            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(1138, 8);
            this.btnF4.Size = new System.Drawing.Size(194, 38);
            this.btnF4.Text = "Cập nhật tồn hiện tại";

            // btnF5
            // 
            this.btnF5.Location = new System.Drawing.Point(537, 8);
            this.btnF5.Visible = false;

            // btnF2
            // 
            this.btnF2.Location = new System.Drawing.Point(466, 8);
            this.btnF2.Visible = false;

            // btnF3
            // 
            this.btnF3.Location = new System.Drawing.Point(904, 8);
            this.btnF3.Size = new System.Drawing.Size(226, 38);
            this.btnF3.Text = "Kiểm tra tồn theo mã hàng";

            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(786, 8);
            this.btnRefresh.Size = new System.Drawing.Size(110, 38);
            this.btnRefresh.Text = "Làm mới";

            // lblLineHeader
            //
            this.lblLineHeader.Size = new System.Drawing.Size(1440, 1);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFilter.BackColor = System.Drawing.Color.White;
            this.pnlFilter.Controls.Add(this.pnlLegendFull);
            this.pnlFilter.Controls.Add(this.lblLegendFull);
            this.pnlFilter.Controls.Add(this.pnlLegendHigh);
            this.pnlFilter.Controls.Add(this.lblLegendHigh);
            this.pnlFilter.Controls.Add(this.pnlLegendMedium);
            this.pnlFilter.Controls.Add(this.lblLegendMedium);
            this.pnlFilter.Controls.Add(this.pnlLegendLow);
            this.pnlFilter.Controls.Add(this.lblLegendLow);
            this.pnlFilter.Location = new System.Drawing.Point(12, 64);
            this.pnlFilter.Name = "pnlFilter";
            this.pnlFilter.Size = new System.Drawing.Size(1416, 57);
            this.pnlFilter.TabIndex = 1511;
            // 
            // pnlLegendFull
            // 
            this.pnlLegendFull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.pnlLegendFull.BackColor = System.Drawing.Color.FromArgb(0, 80, 132);
            this.pnlLegendFull.Location = new System.Drawing.Point(974, 21);
            this.pnlLegendFull.Name = "pnlLegendFull";
            this.pnlLegendFull.Size = new System.Drawing.Size(16, 16);
            this.pnlLegendFull.TabIndex = 8;
            // 
            // lblLegendFull
            // 
            this.lblLegendFull.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblLegendFull.AutoSize = true;
            this.lblLegendFull.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblLegendFull.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblLegendFull.Location = new System.Drawing.Point(996, 18);
            this.lblLegendFull.Name = "lblLegendFull";
            this.lblLegendFull.Size = new System.Drawing.Size(43, 20);
            this.lblLegendFull.TabIndex = 7;
            this.lblLegendFull.Text = "100%";
            // 
            // pnlLegendHigh
            // 
            this.pnlLegendHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.pnlLegendHigh.BackColor = System.Drawing.Color.FromArgb(48, 174, 164);
            this.pnlLegendHigh.Location = new System.Drawing.Point(842, 21);
            this.pnlLegendHigh.Name = "pnlLegendHigh";
            this.pnlLegendHigh.Size = new System.Drawing.Size(16, 16);
            this.pnlLegendHigh.TabIndex = 6;
            // 
            // lblLegendHigh
            // 
            this.lblLegendHigh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblLegendHigh.AutoSize = true;
            this.lblLegendHigh.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblLegendHigh.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblLegendHigh.Location = new System.Drawing.Point(864, 18);
            this.lblLegendHigh.Name = "lblLegendHigh";
            this.lblLegendHigh.Size = new System.Drawing.Size(83, 20);
            this.lblLegendHigh.TabIndex = 5;
            this.lblLegendHigh.Text = "71% - 100%";
            // 
            // pnlLegendMedium
            // 
            this.pnlLegendMedium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.pnlLegendMedium.BackColor = System.Drawing.Color.FromArgb(245, 166, 35);
            this.pnlLegendMedium.Location = new System.Drawing.Point(703, 21);
            this.pnlLegendMedium.Name = "pnlLegendMedium";
            this.pnlLegendMedium.Size = new System.Drawing.Size(16, 16);
            this.pnlLegendMedium.TabIndex = 4;
            // 
            // lblLegendMedium
            // 
            this.lblLegendMedium.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblLegendMedium.AutoSize = true;
            this.lblLegendMedium.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblLegendMedium.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblLegendMedium.Location = new System.Drawing.Point(725, 18);
            this.lblLegendMedium.Name = "lblLegendMedium";
            this.lblLegendMedium.Size = new System.Drawing.Size(75, 20);
            this.lblLegendMedium.TabIndex = 3;
            this.lblLegendMedium.Text = "31% - 70%";
            // 
            // pnlLegendLow
            // 
            this.pnlLegendLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.pnlLegendLow.BackColor = System.Drawing.Color.FromArgb(203, 219, 235);
            this.pnlLegendLow.Location = new System.Drawing.Point(578, 21);
            this.pnlLegendLow.Name = "pnlLegendLow";
            this.pnlLegendLow.Size = new System.Drawing.Size(16, 16);
            this.pnlLegendLow.TabIndex = 2;
            // 
            // lblLegendLow
            // 
            this.lblLegendLow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblLegendLow.AutoSize = true;
            this.lblLegendLow.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblLegendLow.ForeColor = System.Drawing.Color.FromArgb(51, 65, 85);
            this.lblLegendLow.Location = new System.Drawing.Point(600, 18);
            this.lblLegendLow.Name = "lblLegendLow";
            this.lblLegendLow.Size = new System.Drawing.Size(67, 20);
            this.lblLegendLow.TabIndex = 1;
            this.lblLegendLow.Text = "0% - 30%";
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 180;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 90;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.Transparent;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(360, 9);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(390, 28);
            this.cboMaKho.TabIndex = 0;
            this.cboMaKho.aaItemChanged += new System.EventHandler(this.cboMaKho_aaItemChanged);
            // 
            // tlpContent
            // 
            this.tlpContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tlpContent.BackColor = System.Drawing.Color.FromArgb(246, 248, 251);
            this.tlpContent.ColumnCount = 2;
            this.tlpContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpContent.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 322F));
            this.tlpContent.Controls.Add(this.pnlDiagram, 0, 0);
            this.tlpContent.Controls.Add(this.grpSelectedViTri, 1, 0);
            this.tlpContent.Location = new System.Drawing.Point(12, 77);
            this.tlpContent.Name = "tlpContent";
            this.tlpContent.RowCount = 1;
            this.tlpContent.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpContent.Size = new System.Drawing.Size(1416, 671);
            this.tlpContent.TabIndex = 1512;
            // 
            // pnlDiagram
            // 
            this.pnlDiagram.BackColor = System.Drawing.Color.White;
            this.pnlDiagram.Controls.Add(this.lblEmptyDiagram);
            this.pnlDiagram.Controls.Add(this.flpMain);
            this.pnlDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDiagram.Location = new System.Drawing.Point(0, 50);
            this.pnlDiagram.Margin = new System.Windows.Forms.Padding(0, 50, 10, 0);
            this.pnlDiagram.Name = "pnlDiagram";
            this.pnlDiagram.Size = new System.Drawing.Size(1084, 621);
            this.pnlDiagram.TabIndex = 0;
            // 
            // lblEmptyDiagram
            // 
            this.lblEmptyDiagram.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblEmptyDiagram.BackColor = System.Drawing.Color.White;
            this.lblEmptyDiagram.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblEmptyDiagram.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblEmptyDiagram.Location = new System.Drawing.Point(342, 280);
            this.lblEmptyDiagram.Name = "lblEmptyDiagram";
            this.lblEmptyDiagram.Size = new System.Drawing.Size(400, 42);
            this.lblEmptyDiagram.TabIndex = 1;
            this.lblEmptyDiagram.Text = "Kho đang chọn chưa có dữ liệu sơ đồ vị trí.";
            this.lblEmptyDiagram.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblEmptyDiagram.Visible = false;
            // 
            // flpMain
            // 
            this.flpMain.AutoScroll = true;
            this.flpMain.BackColor = System.Drawing.Color.White;
            this.flpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMain.Location = new System.Drawing.Point(0, 0);
            this.flpMain.Name = "flpMain";
            this.flpMain.Padding = new System.Windows.Forms.Padding(4);
            this.flpMain.Size = new System.Drawing.Size(1084, 621);
            this.flpMain.TabIndex = 0;
            this.flpMain.WrapContents = false;
            this.flpMain.Resize += new System.EventHandler(this.flpMain_Resize);
            // 
            // grpSelectedViTri
            // 
            this.grpSelectedViTri.BackColor = System.Drawing.Color.White;
            this.grpSelectedViTri.Controls.Add(this.lblNoSelection);
            this.grpSelectedViTri.Controls.Add(this.btnLuuViTri);
            this.grpSelectedViTri.Controls.Add(this.btnXemHangTon);
            this.grpSelectedViTri.Controls.Add(this.txtGhiChu);
            this.grpSelectedViTri.Controls.Add(this.txtSLTonToiDa);
            this.grpSelectedViTri.Controls.Add(this.txtSLTon);
            this.grpSelectedViTri.Controls.Add(this.txtTenViTri);
            this.grpSelectedViTri.Controls.Add(this.txtMaViTri);
            this.grpSelectedViTri.Controls.Add(this.txtMaKe);
            this.grpSelectedViTri.Controls.Add(this.txtMaTang);
            this.grpSelectedViTri.Controls.Add(this.txtMaDay);
            this.grpSelectedViTri.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpSelectedViTri.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectedViTri.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.grpSelectedViTri.Location = new System.Drawing.Point(1097, 0);
            this.grpSelectedViTri.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.grpSelectedViTri.Name = "grpSelectedViTri";
            this.grpSelectedViTri.Padding = new System.Windows.Forms.Padding(12);
            this.grpSelectedViTri.Size = new System.Drawing.Size(319, 621);
            this.grpSelectedViTri.TabIndex = 1;
            // 
            // lblNoSelection
            // 
            this.lblNoSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNoSelection.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoSelection.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblNoSelection.Location = new System.Drawing.Point(14, 492);
            this.lblNoSelection.Name = "lblNoSelection";
            this.lblNoSelection.Size = new System.Drawing.Size(291, 44);
            this.lblNoSelection.TabIndex = 10;
            this.lblNoSelection.Text = "Chọn một thẻ vị trí trên sơ đồ để xem và cập nhật thông tin.";
            this.lblNoSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnLuuViTri
            // 
            this.btnLuuViTri.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLuuViTri.BackColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.btnLuuViTri.BorderRadius = 6;
            this.btnLuuViTri.BorderSize = 1;
            this.btnLuuViTri.FlatAppearance.BorderSize = 0;
            this.btnLuuViTri.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLuuViTri.ForeColor = System.Drawing.Color.White;
            this.btnLuuViTri.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnLuuViTri.IconColor = System.Drawing.Color.White;
            this.btnLuuViTri.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLuuViTri.IconSize = 20;
            this.btnLuuViTri.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLuuViTri.Location = new System.Drawing.Point(211, 565);
            this.btnLuuViTri.Name = "btnLuuViTri";
            this.btnLuuViTri.Padding = new System.Windows.Forms.Padding(2);
            this.btnLuuViTri.Size = new System.Drawing.Size(94, 40);
            this.btnLuuViTri.TabIndex = 9;
            this.btnLuuViTri.Text = "Lưu";
            this.btnLuuViTri.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLuuViTri.UseThemeColor = false;
            this.btnLuuViTri.UseVisualStyleBackColor = false;
            this.btnLuuViTri.Click += new System.EventHandler(this.btnLuuViTri_Click);
            // 
            // btnXemHangTon
            // 
            this.btnXemHangTon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnXemHangTon.BackColor = System.Drawing.Color.White;
            this.btnXemHangTon.BorderRadius = 6;
            this.btnXemHangTon.BorderSize = 1;
            this.btnXemHangTon.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.btnXemHangTon.FlatAppearance.BorderSize = 0;
            this.btnXemHangTon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXemHangTon.ForeColor = System.Drawing.Color.FromArgb(20, 82, 170);
            this.btnXemHangTon.IconChar = FontAwesome.Sharp.IconChar.Eye;
            this.btnXemHangTon.IconColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.btnXemHangTon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXemHangTon.IconSize = 20;
            this.btnXemHangTon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnXemHangTon.Location = new System.Drawing.Point(14, 440);
            this.btnXemHangTon.Name = "btnXemHangTon";
            this.btnXemHangTon.Padding = new System.Windows.Forms.Padding(4, 1, 4, 1);
            this.btnXemHangTon.Size = new System.Drawing.Size(291, 40);
            this.btnXemHangTon.TabIndex = 8;
            this.btnXemHangTon.Text = "Xem mặt hàng tồn ở vị trí";
            this.btnXemHangTon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnXemHangTon.UseVisualStyleBackColor = false;
            this.btnXemHangTon.Click += new System.EventHandler(this.btnXemHangTon_Click);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new System.Drawing.Point(14, 302);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(291, 118);
            this.txtGhiChu.TabIndex = 7;
            // 
            // txtSLTonToiDa
            // 
            this.txtSLTonToiDa.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSLTonToiDa.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTonToiDa.AllowEdit = true;
            this.txtSLTonToiDa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSLTonToiDa.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTonToiDa.BackColor = System.Drawing.Color.White;
            this.txtSLTonToiDa.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtSLTonToiDa.Label = "Tồn tối đa";
            this.txtSLTonToiDa.LabelHorizontal = true;
            this.txtSLTonToiDa.Location = new System.Drawing.Point(161, 238);
            this.txtSLTonToiDa.Name = "txtSLTonToiDa";
            this.txtSLTonToiDa.Size = new System.Drawing.Size(144, 54);
            this.txtSLTonToiDa.TabIndex = 6;
            // 
            // txtSLTon
            // 
            this.txtSLTon.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSLTon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSLTon.AllowEdit = false;
            this.txtSLTon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTon.BackColor = System.Drawing.Color.White;
            this.txtSLTon.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtSLTon.Label = "Số lượng tồn";
            this.txtSLTon.LabelHorizontal = true;
            this.txtSLTon.Location = new System.Drawing.Point(14, 238);
            this.txtSLTon.Name = "txtSLTon";
            this.txtSLTon.Size = new System.Drawing.Size(141, 54);
            this.txtSLTon.TabIndex = 5;
            // 
            // txtTenViTri
            // 
            this.txtTenViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtTenViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenViTri.AllowEdit = true;
            this.txtTenViTri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenViTri.BackColor = System.Drawing.Color.White;
            this.txtTenViTri.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtTenViTri.Label = "Tên vị trí";
            this.txtTenViTri.LabelHorizontal = true;
            this.txtTenViTri.Location = new System.Drawing.Point(14, 174);
            this.txtTenViTri.Name = "txtTenViTri";
            this.txtTenViTri.Size = new System.Drawing.Size(291, 54);
            this.txtTenViTri.TabIndex = 4;
            // 
            // txtMaViTri
            // 
            this.txtMaViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaViTri.AllowEdit = false;
            this.txtMaViTri.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaViTri.BackColor = System.Drawing.Color.White;
            this.txtMaViTri.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtMaViTri.Label = "Mã vị trí";
            this.txtMaViTri.LabelHorizontal = true;
            this.txtMaViTri.Location = new System.Drawing.Point(14, 110);
            this.txtMaViTri.Name = "txtMaViTri";
            this.txtMaViTri.Size = new System.Drawing.Size(291, 54);
            this.txtMaViTri.TabIndex = 3;
            // 
            // txtMaKe
            // 
            this.txtMaKe.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaKe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaKe.AllowEdit = false;
            this.txtMaKe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaKe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaKe.BackColor = System.Drawing.Color.White;
            this.txtMaKe.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtMaKe.Label = "Kệ";
            this.txtMaKe.LabelHorizontal = true;
            this.txtMaKe.Location = new System.Drawing.Point(211, 38);
            this.txtMaKe.Name = "txtMaKe";
            this.txtMaKe.Size = new System.Drawing.Size(94, 59);
            this.txtMaKe.TabIndex = 2;
            // 
            // txtMaTang
            // 
            this.txtMaTang.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaTang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaTang.AllowEdit = false;
            this.txtMaTang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.txtMaTang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTang.BackColor = System.Drawing.Color.White;
            this.txtMaTang.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtMaTang.Label = "Tầng";
            this.txtMaTang.LabelHorizontal = true;
            this.txtMaTang.Location = new System.Drawing.Point(113, 38);
            this.txtMaTang.Name = "txtMaTang";
            this.txtMaTang.Size = new System.Drawing.Size(92, 59);
            this.txtMaTang.TabIndex = 1;
            // 
            // txtMaDay
            // 
            this.txtMaDay.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtMaDay.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtMaDay.AllowEdit = false;
            this.txtMaDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaDay.BackColor = System.Drawing.Color.White;
            this.txtMaDay.Font = new System.Drawing.Font("Segoe UI", 9.5F);
            this.txtMaDay.Label = "Dãy";
            this.txtMaDay.LabelHorizontal = true;
            this.txtMaDay.Location = new System.Drawing.Point(14, 38);
            this.txtMaDay.Name = "txtMaDay";
            this.txtMaDay.Size = new System.Drawing.Size(93, 59);
            this.txtMaDay.TabIndex = 0;
            // 
            // S01F_SoDo_Kho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1440, 760);
            this.Controls.Add(this.cboMaKho);
            this.Controls.Add(this.tlpContent);
            this.Controls.Add(this.pnlFilter);
            this.MinimumSize = new System.Drawing.Size(1120, 800);
            this.Name = "S01F_SoDo_Kho";
            this.Text = "Sơ đồ vị trí kho";
            this.Load += new System.EventHandler(this.S01F_SoDo_Kho_Load);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.cboMaKho, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.tlpContent, 0);
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.tlpContent.ResumeLayout(false);
            this.pnlDiagram.ResumeLayout(false);
            this.grpSelectedViTri.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlFilter;
        private PrineVo.SydaraComboBox cboMaKho;
        private System.Windows.Forms.Panel pnlLegendFull;
        private System.Windows.Forms.Label lblLegendFull;
        private System.Windows.Forms.Panel pnlLegendHigh;
        private System.Windows.Forms.Label lblLegendHigh;
        private System.Windows.Forms.Panel pnlLegendMedium;
        private System.Windows.Forms.Label lblLegendMedium;
        private System.Windows.Forms.Panel pnlLegendLow;
        private System.Windows.Forms.Label lblLegendLow;
        private System.Windows.Forms.TableLayoutPanel tlpContent;
        private System.Windows.Forms.Panel pnlDiagram;
        private System.Windows.Forms.FlowLayoutPanel flpMain;
        private System.Windows.Forms.Label lblEmptyDiagram;
        private System.Windows.Forms.Panel grpSelectedViTri;
        private System.Windows.Forms.Label lblNoSelection;
        private FontAwesome.Sharp.NormalButton btnLuuViTri;
        private FontAwesome.Sharp.NormalButton btnXemHangTon;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraNumber txtSLTonToiDa;
        private PrineVo.SydaraNumber txtSLTon;
        private PrineVo.SydaraTextBox txtTenViTri;
        private PrineVo.SydaraTextBox txtMaViTri;
        private PrineVo.SydaraTextBox txtMaKe;
        private PrineVo.SydaraTextBox txtMaTang;
        private PrineVo.SydaraTextBox txtMaDay;
    }
}
