using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using MetroFramework.Controls;

namespace TalriRo.HeThong
{
    public partial class PanelCommonSetting
    {
        private System.ComponentModel.IContainer components = null;

        private Panel pnlBody;
        private SydaraFieldStack stkMain, stkLeft;
        private Label lblCultureInfo;
        private ComboBox cboCultureInfo;
        private Label lblPhanNgan;
        private Label lblPhanThapPhan;
        private TextBox txtPhanNghin;
        private TextBox txtPhanThapPhan;
        private SydaraFieldGrid grpRegion;
        private Label label5;
        private ComboBox cboMayIn;
        private Label label6;
        private NumericUpDown numSoLanIn;
        private Toggle togClosePrint;
        private Label lblMayInHint;
        private SydaraFieldGrid grpMayIn;
        private Label lblHTTTThe;
        private ComboBox cboHTTTThe;
        private Label lblHTTTViDienTu;
        private ComboBox cboHTTTViDienTu;
        private SydaraFieldGrid grpThanhToan;
        private Toggle togIsMaPhu;
        private Toggle togShowFormInTab;
        private Toggle togCacheEnabled;
        private SydaraFieldGrid grpKhac;
        private Label lblNumSource;
        private TextBox txtNumSource;
        private Label lblHeadTruong;
        private Label lblHeadSoLe;
        private Label lblHeadXemTruoc;
        private Label lblSoLuong;
        private NumericUpDown numSoLuong;
        private Label lblnumSoLuong;
        private Label lblSoLuongCW;
        private NumericUpDown numSoLuongCW;
        private Label lblnumSoLuongCW;
        private Label lblSoLuongM;
        private NumericUpDown numSoLuongM;
        private Label lblnumSoLuongM;
        private Label lblSoLuongM3;
        private NumericUpDown numSoLuongM3;
        private Label lblnumSoLuongM3;
        private Label lblDoDai;
        private NumericUpDown numDoDai;
        private Label lblnumDoDai;
        private Label lblDoRong;
        private NumericUpDown numDoRong;
        private Label lblnumDoRong;
        private Label lblDoDay;
        private NumericUpDown numDoDay;
        private Label lblnumDoDay;
        private Label lblDonGia;
        private NumericUpDown numDonGia;
        private Label lblnumDonGia;
        private Label lblThanhTien;
        private NumericUpDown numThanhTien;
        private Label lblnumThanhTien;
        private Label lblHSQDSoLuong;
        private NumericUpDown numHSQDSoLuong;
        private Label lblnumHSQDSoLuong;
        private Label lblTyLe;
        private NumericUpDown numTyLe;
        private Label lblnumTyLe;
        private Label lblLabelRoundNumber;
        private NumericUpDown numRoundNumber;
        private Label lblRoundNumber;
        private Panel pnlFormatActions;
        private NormalButton btnResetMacDinh;
        private NormalButton btnApDung;
        private SydaraFieldGrid grbFormatNumber;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlBody = new Panel();
            this.stkMain = new SydaraFieldStack();
            this.stkLeft = new SydaraFieldStack();
            this.lblCultureInfo = new Label();
            this.cboCultureInfo = new ComboBox();
            this.lblPhanNgan = new Label();
            this.lblPhanThapPhan = new Label();
            this.txtPhanNghin = new TextBox();
            this.txtPhanThapPhan = new TextBox();
            this.grpRegion = new SydaraFieldGrid();
            this.label5 = new Label();
            this.cboMayIn = new ComboBox();
            this.label6 = new Label();
            this.numSoLanIn = new NumericUpDown();
            this.togClosePrint = new Toggle();
            this.lblMayInHint = new Label();
            this.grpMayIn = new SydaraFieldGrid();
            this.lblHTTTThe = new Label();
            this.cboHTTTThe = new ComboBox();
            this.lblHTTTViDienTu = new Label();
            this.cboHTTTViDienTu = new ComboBox();
            this.grpThanhToan = new SydaraFieldGrid();
            this.togIsMaPhu = new Toggle();
            this.togShowFormInTab = new Toggle();
            this.togCacheEnabled = new Toggle();
            this.grpKhac = new SydaraFieldGrid();
            this.lblNumSource = new Label();
            this.txtNumSource = new TextBox();
            this.lblHeadTruong = new Label();
            this.lblHeadSoLe = new Label();
            this.lblHeadXemTruoc = new Label();
            this.lblSoLuong = new Label();
            this.numSoLuong = new NumericUpDown();
            this.lblnumSoLuong = new Label();
            this.lblSoLuongCW = new Label();
            this.numSoLuongCW = new NumericUpDown();
            this.lblnumSoLuongCW = new Label();
            this.lblSoLuongM = new Label();
            this.numSoLuongM = new NumericUpDown();
            this.lblnumSoLuongM = new Label();
            this.lblSoLuongM3 = new Label();
            this.numSoLuongM3 = new NumericUpDown();
            this.lblnumSoLuongM3 = new Label();
            this.lblDoDai = new Label();
            this.numDoDai = new NumericUpDown();
            this.lblnumDoDai = new Label();
            this.lblDoRong = new Label();
            this.numDoRong = new NumericUpDown();
            this.lblnumDoRong = new Label();
            this.lblDoDay = new Label();
            this.numDoDay = new NumericUpDown();
            this.lblnumDoDay = new Label();
            this.lblDonGia = new Label();
            this.numDonGia = new NumericUpDown();
            this.lblnumDonGia = new Label();
            this.lblThanhTien = new Label();
            this.numThanhTien = new NumericUpDown();
            this.lblnumThanhTien = new Label();
            this.lblHSQDSoLuong = new Label();
            this.numHSQDSoLuong = new NumericUpDown();
            this.lblnumHSQDSoLuong = new Label();
            this.lblTyLe = new Label();
            this.numTyLe = new NumericUpDown();
            this.lblnumTyLe = new Label();
            this.lblLabelRoundNumber = new Label();
            this.numRoundNumber = new NumericUpDown();
            this.lblRoundNumber = new Label();
            this.pnlFormatActions = new Panel();
            this.btnResetMacDinh = new NormalButton();
            this.btnApDung = new NormalButton();
            this.grbFormatNumber = new SydaraFieldGrid();
            this.pnlBody.SuspendLayout();
            this.stkMain.SuspendLayout();
            this.stkLeft.SuspendLayout();
            this.grpRegion.SuspendLayout();
            this.grpMayIn.SuspendLayout();
            this.grpThanhToan.SuspendLayout();
            this.grpKhac.SuspendLayout();
            this.pnlFormatActions.SuspendLayout();
            this.grbFormatNumber.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuong)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongCW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongM3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoDai)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoRong)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDonGia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThanhTien)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHSQDSoLuong)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTyLe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRoundNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCultureInfo
            // 
            this.lblCultureInfo.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblCultureInfo.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblCultureInfo.Name = "lblCultureInfo";
            this.lblCultureInfo.Size = new Size(200, 24);
            this.lblCultureInfo.TabIndex = 1;
            this.lblCultureInfo.Text = "Định dạng theo quốc gia";
            this.lblCultureInfo.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboCultureInfo
            // 
            this.cboCultureInfo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCultureInfo.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.cboCultureInfo.FormattingEnabled = true;
            this.cboCultureInfo.Name = "cboCultureInfo";
            this.cboCultureInfo.Size = new Size(200, 25);
            this.cboCultureInfo.TabIndex = 2;
            this.cboCultureInfo.SelectedIndexChanged += new EventHandler(this.cboCultureInfo_SelectedIndexChanged);
            // 
            // lblPhanNgan
            // 
            this.lblPhanNgan.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblPhanNgan.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblPhanNgan.Name = "lblPhanNgan";
            this.lblPhanNgan.Size = new Size(200, 24);
            this.lblPhanNgan.TabIndex = 3;
            this.lblPhanNgan.Text = "Phân tách phần nghìn";
            this.lblPhanNgan.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblPhanThapPhan
            // 
            this.lblPhanThapPhan.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblPhanThapPhan.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblPhanThapPhan.Name = "lblPhanThapPhan";
            this.lblPhanThapPhan.Size = new Size(200, 24);
            this.lblPhanThapPhan.TabIndex = 4;
            this.lblPhanThapPhan.Text = "Phân tách phần thập phân";
            this.lblPhanThapPhan.TextAlign = ContentAlignment.BottomLeft;
            // 
            // txtPhanNghin
            // 
            this.txtPhanNghin.BackColor = Color.FromArgb(248, 250, 252);
            this.txtPhanNghin.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.txtPhanNghin.Name = "txtPhanNghin";
            this.txtPhanNghin.ReadOnly = true;
            this.txtPhanNghin.Size = new Size(200, 25);
            this.txtPhanNghin.TabIndex = 5;
            // 
            // txtPhanThapPhan
            // 
            this.txtPhanThapPhan.BackColor = Color.FromArgb(248, 250, 252);
            this.txtPhanThapPhan.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.txtPhanThapPhan.Name = "txtPhanThapPhan";
            this.txtPhanThapPhan.ReadOnly = true;
            this.txtPhanThapPhan.Size = new Size(200, 25);
            this.txtPhanThapPhan.TabIndex = 6;
            // 
            // grpRegion
            // 
            this.grpRegion.BackColor = Color.Transparent;
            this.grpRegion.Controls.Add(this.lblCultureInfo);
            this.grpRegion.Controls.Add(this.cboCultureInfo);
            this.grpRegion.Controls.Add(this.lblPhanNgan);
            this.grpRegion.Controls.Add(this.lblPhanThapPhan);
            this.grpRegion.Controls.Add(this.txtPhanNghin);
            this.grpRegion.Controls.Add(this.txtPhanThapPhan);
            this.grpRegion.Columns = 2;
            this.grpRegion.MinColumnWidth = 120;
            this.grpRegion.Name = "grpRegion";
            this.grpRegion.Padding = new Padding(16, 14, 16, 16);
            this.grpRegion.RowGap = 2;
            this.grpRegion.ShowCard = true;
            this.grpRegion.Size = new Size(300, 200);
            this.grpRegion.TabIndex = 7;
            this.grpRegion.Title = "Vùng và dấu phân cách";
            this.grpRegion.TitleColor = Color.FromArgb(71, 85, 105);
            this.grpRegion.TitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.grpRegion.SetColumnSpan(lblCultureInfo, 2);
            this.grpRegion.SetColumnSpan(cboCultureInfo, 2);
            // 
            // label5
            // 
            this.label5.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.label5.ForeColor = Color.FromArgb(51, 65, 85);
            this.label5.Name = "label5";
            this.label5.Size = new Size(200, 24);
            this.label5.TabIndex = 8;
            this.label5.Text = "Máy in";
            this.label5.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboMayIn
            // 
            this.cboMayIn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboMayIn.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.cboMayIn.FormattingEnabled = true;
            this.cboMayIn.Name = "cboMayIn";
            this.cboMayIn.Size = new Size(200, 25);
            this.cboMayIn.TabIndex = 9;
            this.cboMayIn.SelectedIndexChanged += new EventHandler(this.cboMayIn_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.label6.ForeColor = Color.FromArgb(51, 65, 85);
            this.label6.Name = "label6";
            this.label6.Size = new Size(200, 24);
            this.label6.TabIndex = 10;
            this.label6.Text = "Số lần in";
            this.label6.TextAlign = ContentAlignment.BottomLeft;
            // 
            // numSoLanIn
            // 
            this.numSoLanIn.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numSoLanIn.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSoLanIn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSoLanIn.Name = "numSoLanIn";
            this.numSoLanIn.Size = new Size(120, 25);
            this.numSoLanIn.TabIndex = 11;
            this.numSoLanIn.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSoLanIn.ValueChanged += new EventHandler(this.numSoLanIn_ValueChanged);
            // 
            // togClosePrint
            // 
            this.togClosePrint.BackColor = Color.White;
            this.togClosePrint.Cursor = Cursors.Hand;
            this.togClosePrint.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.togClosePrint.Name = "togClosePrint";
            this.togClosePrint.Size = new Size(200, 30);
            this.togClosePrint.TabIndex = 12;
            this.togClosePrint.Text = "Đóng cửa sổ sau khi in";
            this.togClosePrint.UseVisualStyleBackColor = false;
            this.togClosePrint.CheckedChanged += new EventHandler(this.togClosePrint_CheckedChanged);
            // 
            // lblMayInHint
            // 
            this.lblMayInHint.Font = new Font("Segoe UI", 8.25F, GraphicsUnit.Point);
            this.lblMayInHint.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblMayInHint.Name = "lblMayInHint";
            this.lblMayInHint.Size = new Size(200, 22);
            this.lblMayInHint.TabIndex = 13;
            this.lblMayInHint.Text = "Lưu riêng trên máy tính này.";
            this.lblMayInHint.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // grpMayIn
            // 
            this.grpMayIn.BackColor = Color.Transparent;
            this.grpMayIn.Controls.Add(this.label5);
            this.grpMayIn.Controls.Add(this.cboMayIn);
            this.grpMayIn.Controls.Add(this.label6);
            this.grpMayIn.Controls.Add(this.numSoLanIn);
            this.grpMayIn.Controls.Add(this.togClosePrint);
            this.grpMayIn.Controls.Add(this.lblMayInHint);
            this.grpMayIn.Columns = 2;
            this.grpMayIn.MinColumnWidth = 120;
            this.grpMayIn.Name = "grpMayIn";
            this.grpMayIn.Padding = new Padding(16, 14, 16, 16);
            this.grpMayIn.RowGap = 2;
            this.grpMayIn.ShowCard = true;
            this.grpMayIn.Size = new Size(300, 200);
            this.grpMayIn.TabIndex = 14;
            this.grpMayIn.Title = "Máy in mặc định";
            this.grpMayIn.TitleColor = Color.FromArgb(71, 85, 105);
            this.grpMayIn.TitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.grpMayIn.SetColumnSpan(label5, 2);
            this.grpMayIn.SetColumnSpan(cboMayIn, 2);
            this.grpMayIn.SetColumnSpan(togClosePrint, 2);
            this.grpMayIn.SetColumnSpan(lblMayInHint, 2);
            this.grpMayIn.SetBreakBefore(togClosePrint, true);
            // 
            // lblHTTTThe
            // 
            this.lblHTTTThe.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblHTTTThe.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblHTTTThe.Name = "lblHTTTThe";
            this.lblHTTTThe.Size = new Size(200, 24);
            this.lblHTTTThe.TabIndex = 15;
            this.lblHTTTThe.Text = "Thanh toán thẻ";
            this.lblHTTTThe.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboHTTTThe
            // 
            this.cboHTTTThe.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboHTTTThe.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.cboHTTTThe.FormattingEnabled = true;
            this.cboHTTTThe.Name = "cboHTTTThe";
            this.cboHTTTThe.Size = new Size(200, 25);
            this.cboHTTTThe.TabIndex = 16;
            this.cboHTTTThe.SelectedIndexChanged += new EventHandler(this.cboHTTT_SelectedIndexChanged);
            // 
            // lblHTTTViDienTu
            // 
            this.lblHTTTViDienTu.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblHTTTViDienTu.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblHTTTViDienTu.Name = "lblHTTTViDienTu";
            this.lblHTTTViDienTu.Size = new Size(200, 24);
            this.lblHTTTViDienTu.TabIndex = 17;
            this.lblHTTTViDienTu.Text = "Thanh toán ví điện tử";
            this.lblHTTTViDienTu.TextAlign = ContentAlignment.BottomLeft;
            // 
            // cboHTTTViDienTu
            // 
            this.cboHTTTViDienTu.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboHTTTViDienTu.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.cboHTTTViDienTu.FormattingEnabled = true;
            this.cboHTTTViDienTu.Name = "cboHTTTViDienTu";
            this.cboHTTTViDienTu.Size = new Size(200, 25);
            this.cboHTTTViDienTu.TabIndex = 18;
            this.cboHTTTViDienTu.SelectedIndexChanged += new EventHandler(this.cboHTTT_SelectedIndexChanged);
            // 
            // grpThanhToan
            // 
            this.grpThanhToan.BackColor = Color.Transparent;
            this.grpThanhToan.Controls.Add(this.lblHTTTThe);
            this.grpThanhToan.Controls.Add(this.cboHTTTThe);
            this.grpThanhToan.Controls.Add(this.lblHTTTViDienTu);
            this.grpThanhToan.Controls.Add(this.cboHTTTViDienTu);
            this.grpThanhToan.Columns = 1;
            this.grpThanhToan.MinColumnWidth = 100;
            this.grpThanhToan.Name = "grpThanhToan";
            this.grpThanhToan.Padding = new Padding(16, 14, 16, 16);
            this.grpThanhToan.RowGap = 2;
            this.grpThanhToan.ShowCard = true;
            this.grpThanhToan.Size = new Size(300, 200);
            this.grpThanhToan.TabIndex = 19;
            this.grpThanhToan.Title = "Bán lẻ: hình thức thanh toán";
            this.grpThanhToan.TitleColor = Color.FromArgb(71, 85, 105);
            this.grpThanhToan.TitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            // 
            // togIsMaPhu
            // 
            this.togIsMaPhu.BackColor = Color.White;
            this.togIsMaPhu.Cursor = Cursors.Hand;
            this.togIsMaPhu.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.togIsMaPhu.Name = "togIsMaPhu";
            this.togIsMaPhu.Size = new Size(200, 30);
            this.togIsMaPhu.TabIndex = 20;
            this.togIsMaPhu.Text = "Hiển thị mã phụ";
            this.togIsMaPhu.UseVisualStyleBackColor = false;
            this.togIsMaPhu.CheckedChanged += new EventHandler(this.togIsMaPhu_CheckedChanged);
            // 
            // togShowFormInTab
            // 
            this.togShowFormInTab.BackColor = Color.White;
            this.togShowFormInTab.Cursor = Cursors.Hand;
            this.togShowFormInTab.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.togShowFormInTab.Name = "togShowFormInTab";
            this.togShowFormInTab.Size = new Size(200, 30);
            this.togShowFormInTab.TabIndex = 21;
            this.togShowFormInTab.Text = "Hiện form trong tab";
            this.togShowFormInTab.UseVisualStyleBackColor = false;
            this.togShowFormInTab.CheckedChanged += new EventHandler(this.togShowFormInTab_CheckedChanged);
            // 
            // togCacheEnabled
            // 
            this.togCacheEnabled.BackColor = Color.White;
            this.togCacheEnabled.Cursor = Cursors.Hand;
            this.togCacheEnabled.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.togCacheEnabled.Name = "togCacheEnabled";
            this.togCacheEnabled.Size = new Size(200, 30);
            this.togCacheEnabled.TabIndex = 22;
            this.togCacheEnabled.Text = "Cache";
            this.togCacheEnabled.UseVisualStyleBackColor = false;
            this.togCacheEnabled.CheckedChanged += new EventHandler(this.togCacheEnabled_CheckedChanged);
            // 
            // grpKhac
            // 
            this.grpKhac.BackColor = Color.Transparent;
            this.grpKhac.Controls.Add(this.togIsMaPhu);
            this.grpKhac.Controls.Add(this.togShowFormInTab);
            this.grpKhac.Controls.Add(this.togCacheEnabled);
            this.grpKhac.Columns = 1;
            this.grpKhac.MinColumnWidth = 100;
            this.grpKhac.Name = "grpKhac";
            this.grpKhac.Padding = new Padding(16, 14, 16, 16);
            this.grpKhac.RowGap = 4;
            this.grpKhac.ShowCard = true;
            this.grpKhac.Size = new Size(300, 200);
            this.grpKhac.TabIndex = 23;
            this.grpKhac.Title = "Khác";
            this.grpKhac.TitleColor = Color.FromArgb(71, 85, 105);
            this.grpKhac.TitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            // 
            // lblNumSource
            // 
            this.lblNumSource.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblNumSource.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblNumSource.Name = "lblNumSource";
            this.lblNumSource.Size = new Size(200, 26);
            this.lblNumSource.TabIndex = 24;
            this.lblNumSource.Text = "Số ví dụ";
            this.lblNumSource.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtNumSource
            // 
            this.txtNumSource.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.txtNumSource.Name = "txtNumSource";
            this.txtNumSource.Size = new Size(200, 25);
            this.txtNumSource.TabIndex = 25;
            this.txtNumSource.Text = "123456789.456";
            this.txtNumSource.TextChanged += new EventHandler(this.txtNumSource_TextChanged);
            // 
            // lblHeadTruong
            // 
            this.lblHeadTruong.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblHeadTruong.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblHeadTruong.Name = "lblHeadTruong";
            this.lblHeadTruong.Size = new Size(200, 22);
            this.lblHeadTruong.TabIndex = 26;
            this.lblHeadTruong.Text = "TRƯỜNG";
            this.lblHeadTruong.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblHeadSoLe
            // 
            this.lblHeadSoLe.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblHeadSoLe.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblHeadSoLe.Name = "lblHeadSoLe";
            this.lblHeadSoLe.Size = new Size(200, 22);
            this.lblHeadSoLe.TabIndex = 27;
            this.lblHeadSoLe.Text = "SỐ LẺ";
            this.lblHeadSoLe.TextAlign = ContentAlignment.BottomLeft;
            // 
            // lblHeadXemTruoc
            // 
            this.lblHeadXemTruoc.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblHeadXemTruoc.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblHeadXemTruoc.Name = "lblHeadXemTruoc";
            this.lblHeadXemTruoc.Size = new Size(200, 22);
            this.lblHeadXemTruoc.TabIndex = 28;
            this.lblHeadXemTruoc.Text = "XEM TRƯỚC";
            this.lblHeadXemTruoc.TextAlign = ContentAlignment.BottomRight;
            // 
            // lblSoLuong
            // 
            this.lblSoLuong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblSoLuong.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblSoLuong.Name = "lblSoLuong";
            this.lblSoLuong.Size = new Size(200, 26);
            this.lblSoLuong.TabIndex = 29;
            this.lblSoLuong.Text = "Số lượng";
            this.lblSoLuong.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSoLuong
            // 
            this.numSoLuong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numSoLuong.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSoLuong.Name = "numSoLuong";
            this.numSoLuong.Size = new Size(120, 25);
            this.numSoLuong.TabIndex = 30;
            this.numSoLuong.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // lblnumSoLuong
            // 
            this.lblnumSoLuong.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumSoLuong.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumSoLuong.Name = "lblnumSoLuong";
            this.lblnumSoLuong.Size = new Size(200, 26);
            this.lblnumSoLuong.TabIndex = 31;
            this.lblnumSoLuong.Text = "123,456,789";
            this.lblnumSoLuong.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblSoLuongCW
            // 
            this.lblSoLuongCW.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblSoLuongCW.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblSoLuongCW.Name = "lblSoLuongCW";
            this.lblSoLuongCW.Size = new Size(200, 26);
            this.lblSoLuongCW.TabIndex = 32;
            this.lblSoLuongCW.Text = "Số lượng C,W";
            this.lblSoLuongCW.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSoLuongCW
            // 
            this.numSoLuongCW.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numSoLuongCW.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSoLuongCW.Name = "numSoLuongCW";
            this.numSoLuongCW.Size = new Size(120, 25);
            this.numSoLuongCW.TabIndex = 33;
            this.numSoLuongCW.ValueChanged += new EventHandler(this.numSoLuongCW_ValueChanged);
            // 
            // lblnumSoLuongCW
            // 
            this.lblnumSoLuongCW.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumSoLuongCW.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumSoLuongCW.Name = "lblnumSoLuongCW";
            this.lblnumSoLuongCW.Size = new Size(200, 26);
            this.lblnumSoLuongCW.TabIndex = 34;
            this.lblnumSoLuongCW.Text = "123,456,789";
            this.lblnumSoLuongCW.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblSoLuongM
            // 
            this.lblSoLuongM.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblSoLuongM.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblSoLuongM.Name = "lblSoLuongM";
            this.lblSoLuongM.Size = new Size(200, 26);
            this.lblSoLuongM.TabIndex = 35;
            this.lblSoLuongM.Text = "Số lượng M";
            this.lblSoLuongM.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSoLuongM
            // 
            this.numSoLuongM.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numSoLuongM.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSoLuongM.Name = "numSoLuongM";
            this.numSoLuongM.Size = new Size(120, 25);
            this.numSoLuongM.TabIndex = 36;
            this.numSoLuongM.ValueChanged += new EventHandler(this.numSoLuongM_ValueChanged);
            // 
            // lblnumSoLuongM
            // 
            this.lblnumSoLuongM.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumSoLuongM.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumSoLuongM.Name = "lblnumSoLuongM";
            this.lblnumSoLuongM.Size = new Size(200, 26);
            this.lblnumSoLuongM.TabIndex = 37;
            this.lblnumSoLuongM.Text = "123,456,789";
            this.lblnumSoLuongM.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblSoLuongM3
            // 
            this.lblSoLuongM3.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblSoLuongM3.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblSoLuongM3.Name = "lblSoLuongM3";
            this.lblSoLuongM3.Size = new Size(200, 26);
            this.lblSoLuongM3.TabIndex = 38;
            this.lblSoLuongM3.Text = "Số lượng M3";
            this.lblSoLuongM3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numSoLuongM3
            // 
            this.numSoLuongM3.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numSoLuongM3.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSoLuongM3.Name = "numSoLuongM3";
            this.numSoLuongM3.Size = new Size(120, 25);
            this.numSoLuongM3.TabIndex = 39;
            this.numSoLuongM3.ValueChanged += new EventHandler(this.numSoLuongM3_ValueChanged);
            // 
            // lblnumSoLuongM3
            // 
            this.lblnumSoLuongM3.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumSoLuongM3.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumSoLuongM3.Name = "lblnumSoLuongM3";
            this.lblnumSoLuongM3.Size = new Size(200, 26);
            this.lblnumSoLuongM3.TabIndex = 40;
            this.lblnumSoLuongM3.Text = "123,456,789";
            this.lblnumSoLuongM3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDoDai
            // 
            this.lblDoDai.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblDoDai.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblDoDai.Name = "lblDoDai";
            this.lblDoDai.Size = new Size(200, 26);
            this.lblDoDai.TabIndex = 41;
            this.lblDoDai.Text = "Độ dài";
            this.lblDoDai.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDoDai
            // 
            this.numDoDai.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numDoDai.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDoDai.Name = "numDoDai";
            this.numDoDai.Size = new Size(120, 25);
            this.numDoDai.TabIndex = 42;
            this.numDoDai.ValueChanged += new EventHandler(this.numDoDai_ValueChanged);
            // 
            // lblnumDoDai
            // 
            this.lblnumDoDai.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumDoDai.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumDoDai.Name = "lblnumDoDai";
            this.lblnumDoDai.Size = new Size(200, 26);
            this.lblnumDoDai.TabIndex = 43;
            this.lblnumDoDai.Text = "123,456,789";
            this.lblnumDoDai.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDoRong
            // 
            this.lblDoRong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblDoRong.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblDoRong.Name = "lblDoRong";
            this.lblDoRong.Size = new Size(200, 26);
            this.lblDoRong.TabIndex = 44;
            this.lblDoRong.Text = "Độ rộng";
            this.lblDoRong.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDoRong
            // 
            this.numDoRong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numDoRong.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDoRong.Name = "numDoRong";
            this.numDoRong.Size = new Size(120, 25);
            this.numDoRong.TabIndex = 45;
            this.numDoRong.ValueChanged += new EventHandler(this.numDoRong_ValueChanged);
            // 
            // lblnumDoRong
            // 
            this.lblnumDoRong.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumDoRong.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumDoRong.Name = "lblnumDoRong";
            this.lblnumDoRong.Size = new Size(200, 26);
            this.lblnumDoRong.TabIndex = 46;
            this.lblnumDoRong.Text = "123,456,789";
            this.lblnumDoRong.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDoDay
            // 
            this.lblDoDay.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblDoDay.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblDoDay.Name = "lblDoDay";
            this.lblDoDay.Size = new Size(200, 26);
            this.lblDoDay.TabIndex = 47;
            this.lblDoDay.Text = "Độ dày";
            this.lblDoDay.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDoDay
            // 
            this.numDoDay.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numDoDay.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDoDay.Name = "numDoDay";
            this.numDoDay.Size = new Size(120, 25);
            this.numDoDay.TabIndex = 48;
            this.numDoDay.ValueChanged += new EventHandler(this.numDoDay_ValueChanged);
            // 
            // lblnumDoDay
            // 
            this.lblnumDoDay.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumDoDay.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumDoDay.Name = "lblnumDoDay";
            this.lblnumDoDay.Size = new Size(200, 26);
            this.lblnumDoDay.TabIndex = 49;
            this.lblnumDoDay.Text = "123,456,789";
            this.lblnumDoDay.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblDonGia
            // 
            this.lblDonGia.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblDonGia.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblDonGia.Name = "lblDonGia";
            this.lblDonGia.Size = new Size(200, 26);
            this.lblDonGia.TabIndex = 50;
            this.lblDonGia.Text = "Đơn giá";
            this.lblDonGia.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numDonGia
            // 
            this.numDonGia.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numDonGia.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDonGia.Name = "numDonGia";
            this.numDonGia.Size = new Size(120, 25);
            this.numDonGia.TabIndex = 51;
            this.numDonGia.ValueChanged += new EventHandler(this.numDonGia_ValueChanged);
            // 
            // lblnumDonGia
            // 
            this.lblnumDonGia.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumDonGia.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumDonGia.Name = "lblnumDonGia";
            this.lblnumDonGia.Size = new Size(200, 26);
            this.lblnumDonGia.TabIndex = 52;
            this.lblnumDonGia.Text = "123,456,789";
            this.lblnumDonGia.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblThanhTien
            // 
            this.lblThanhTien.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblThanhTien.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblThanhTien.Name = "lblThanhTien";
            this.lblThanhTien.Size = new Size(200, 26);
            this.lblThanhTien.TabIndex = 53;
            this.lblThanhTien.Text = "Thành tiền";
            this.lblThanhTien.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numThanhTien
            // 
            this.numThanhTien.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numThanhTien.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numThanhTien.Name = "numThanhTien";
            this.numThanhTien.Size = new Size(120, 25);
            this.numThanhTien.TabIndex = 54;
            this.numThanhTien.ValueChanged += new EventHandler(this.numThanhTien_ValueChanged);
            // 
            // lblnumThanhTien
            // 
            this.lblnumThanhTien.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumThanhTien.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumThanhTien.Name = "lblnumThanhTien";
            this.lblnumThanhTien.Size = new Size(200, 26);
            this.lblnumThanhTien.TabIndex = 55;
            this.lblnumThanhTien.Text = "123,456,789";
            this.lblnumThanhTien.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblHSQDSoLuong
            // 
            this.lblHSQDSoLuong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblHSQDSoLuong.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblHSQDSoLuong.Name = "lblHSQDSoLuong";
            this.lblHSQDSoLuong.Size = new Size(200, 26);
            this.lblHSQDSoLuong.TabIndex = 56;
            this.lblHSQDSoLuong.Text = "Hệ số QĐ";
            this.lblHSQDSoLuong.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numHSQDSoLuong
            // 
            this.numHSQDSoLuong.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numHSQDSoLuong.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numHSQDSoLuong.Name = "numHSQDSoLuong";
            this.numHSQDSoLuong.Size = new Size(120, 25);
            this.numHSQDSoLuong.TabIndex = 57;
            this.numHSQDSoLuong.ValueChanged += new EventHandler(this.numHSQDSoLuong_ValueChanged);
            // 
            // lblnumHSQDSoLuong
            // 
            this.lblnumHSQDSoLuong.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumHSQDSoLuong.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumHSQDSoLuong.Name = "lblnumHSQDSoLuong";
            this.lblnumHSQDSoLuong.Size = new Size(200, 26);
            this.lblnumHSQDSoLuong.TabIndex = 58;
            this.lblnumHSQDSoLuong.Text = "123,456,789";
            this.lblnumHSQDSoLuong.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblTyLe
            // 
            this.lblTyLe.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblTyLe.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblTyLe.Name = "lblTyLe";
            this.lblTyLe.Size = new Size(200, 26);
            this.lblTyLe.TabIndex = 59;
            this.lblTyLe.Text = "Tỷ lệ";
            this.lblTyLe.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numTyLe
            // 
            this.numTyLe.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numTyLe.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numTyLe.Name = "numTyLe";
            this.numTyLe.Size = new Size(120, 25);
            this.numTyLe.TabIndex = 60;
            this.numTyLe.ValueChanged += new EventHandler(this.numTyLe_ValueChanged);
            // 
            // lblnumTyLe
            // 
            this.lblnumTyLe.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblnumTyLe.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblnumTyLe.Name = "lblnumTyLe";
            this.lblnumTyLe.Size = new Size(200, 26);
            this.lblnumTyLe.TabIndex = 61;
            this.lblnumTyLe.Text = "123,456,789";
            this.lblnumTyLe.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblLabelRoundNumber
            // 
            this.lblLabelRoundNumber.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.lblLabelRoundNumber.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblLabelRoundNumber.Name = "lblLabelRoundNumber";
            this.lblLabelRoundNumber.Size = new Size(200, 26);
            this.lblLabelRoundNumber.TabIndex = 62;
            this.lblLabelRoundNumber.Text = "Làm tròn số";
            this.lblLabelRoundNumber.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numRoundNumber
            // 
            this.numRoundNumber.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.numRoundNumber.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRoundNumber.Name = "numRoundNumber";
            this.numRoundNumber.Size = new Size(120, 25);
            this.numRoundNumber.TabIndex = 63;
            this.numRoundNumber.ValueChanged += new EventHandler(this.NumRoundNumber_ValueChanged);
            // 
            // lblRoundNumber
            // 
            this.lblRoundNumber.Font = new Font("Consolas", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblRoundNumber.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblRoundNumber.Name = "lblRoundNumber";
            this.lblRoundNumber.Size = new Size(200, 26);
            this.lblRoundNumber.TabIndex = 64;
            this.lblRoundNumber.Text = "123,456,789";
            this.lblRoundNumber.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnResetMacDinh
            // 
            this.btnResetMacDinh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnResetMacDinh.BackColor = Color.White;
            this.btnResetMacDinh.BorderRadius = 5;
            this.btnResetMacDinh.BorderSize = 1;
            this.btnResetMacDinh.FlatStyle = FlatStyle.Flat;
            this.btnResetMacDinh.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.btnResetMacDinh.ForeColor = Color.Gray;
            this.btnResetMacDinh.IconChar = IconChar.RotateLeft;
            this.btnResetMacDinh.IconFont = IconFont.Auto;
            this.btnResetMacDinh.IconSize = 18;
            this.btnResetMacDinh.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnResetMacDinh.Kind = ButtonKind.Default;
            this.btnResetMacDinh.Location = new Point(18, 4);
            this.btnResetMacDinh.Name = "btnResetMacDinh";
            this.btnResetMacDinh.Padding = new Padding(1);
            this.btnResetMacDinh.Size = new Size(158, 34);
            this.btnResetMacDinh.TabIndex = 65;
            this.btnResetMacDinh.Text = "Reset mặc định";
            this.btnResetMacDinh.TextAlign = ContentAlignment.MiddleRight;
            this.btnResetMacDinh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnResetMacDinh.UseVisualStyleBackColor = false;
            this.btnResetMacDinh.Click += new EventHandler(this.btnResetMacDinh_Click);
            // 
            // btnApDung
            // 
            this.btnApDung.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnApDung.BackColor = Color.White;
            this.btnApDung.BorderRadius = 5;
            this.btnApDung.BorderSize = 1;
            this.btnApDung.FlatStyle = FlatStyle.Flat;
            this.btnApDung.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.btnApDung.ForeColor = Color.Gray;
            this.btnApDung.IconChar = IconChar.Check;
            this.btnApDung.IconFont = IconFont.Auto;
            this.btnApDung.IconSize = 18;
            this.btnApDung.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnApDung.Kind = ButtonKind.Danger;
            this.btnApDung.Location = new Point(184, 4);
            this.btnApDung.Name = "btnApDung";
            this.btnApDung.Padding = new Padding(1);
            this.btnApDung.Size = new Size(110, 34);
            this.btnApDung.TabIndex = 66;
            this.btnApDung.Text = "Áp dụng";
            this.btnApDung.TextAlign = ContentAlignment.MiddleRight;
            this.btnApDung.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnApDung.UseVisualStyleBackColor = false;
            this.btnApDung.Click += new EventHandler(this.btnApDung_Click);
            // 
            // grbFormatNumber
            // 
            this.grbFormatNumber.BackColor = Color.Transparent;
            this.grbFormatNumber.Controls.Add(this.lblNumSource);
            this.grbFormatNumber.Controls.Add(this.txtNumSource);
            this.grbFormatNumber.Controls.Add(this.lblHeadTruong);
            this.grbFormatNumber.Controls.Add(this.lblHeadSoLe);
            this.grbFormatNumber.Controls.Add(this.lblHeadXemTruoc);
            this.grbFormatNumber.Controls.Add(this.lblSoLuong);
            this.grbFormatNumber.Controls.Add(this.numSoLuong);
            this.grbFormatNumber.Controls.Add(this.lblnumSoLuong);
            this.grbFormatNumber.Controls.Add(this.lblSoLuongCW);
            this.grbFormatNumber.Controls.Add(this.numSoLuongCW);
            this.grbFormatNumber.Controls.Add(this.lblnumSoLuongCW);
            this.grbFormatNumber.Controls.Add(this.lblSoLuongM);
            this.grbFormatNumber.Controls.Add(this.numSoLuongM);
            this.grbFormatNumber.Controls.Add(this.lblnumSoLuongM);
            this.grbFormatNumber.Controls.Add(this.lblSoLuongM3);
            this.grbFormatNumber.Controls.Add(this.numSoLuongM3);
            this.grbFormatNumber.Controls.Add(this.lblnumSoLuongM3);
            this.grbFormatNumber.Controls.Add(this.lblDoDai);
            this.grbFormatNumber.Controls.Add(this.numDoDai);
            this.grbFormatNumber.Controls.Add(this.lblnumDoDai);
            this.grbFormatNumber.Controls.Add(this.lblDoRong);
            this.grbFormatNumber.Controls.Add(this.numDoRong);
            this.grbFormatNumber.Controls.Add(this.lblnumDoRong);
            this.grbFormatNumber.Controls.Add(this.lblDoDay);
            this.grbFormatNumber.Controls.Add(this.numDoDay);
            this.grbFormatNumber.Controls.Add(this.lblnumDoDay);
            this.grbFormatNumber.Controls.Add(this.lblDonGia);
            this.grbFormatNumber.Controls.Add(this.numDonGia);
            this.grbFormatNumber.Controls.Add(this.lblnumDonGia);
            this.grbFormatNumber.Controls.Add(this.lblThanhTien);
            this.grbFormatNumber.Controls.Add(this.numThanhTien);
            this.grbFormatNumber.Controls.Add(this.lblnumThanhTien);
            this.grbFormatNumber.Controls.Add(this.lblHSQDSoLuong);
            this.grbFormatNumber.Controls.Add(this.numHSQDSoLuong);
            this.grbFormatNumber.Controls.Add(this.lblnumHSQDSoLuong);
            this.grbFormatNumber.Controls.Add(this.lblTyLe);
            this.grbFormatNumber.Controls.Add(this.numTyLe);
            this.grbFormatNumber.Controls.Add(this.lblnumTyLe);
            this.grbFormatNumber.Controls.Add(this.lblLabelRoundNumber);
            this.grbFormatNumber.Controls.Add(this.numRoundNumber);
            this.grbFormatNumber.Controls.Add(this.lblRoundNumber);
            this.grbFormatNumber.Controls.Add(this.pnlFormatActions);
            this.grbFormatNumber.ColumnGap = 12;
            this.grbFormatNumber.Columns = 3;
            this.grbFormatNumber.MinColumnWidth = 60;
            this.grbFormatNumber.Name = "grbFormatNumber";
            this.grbFormatNumber.Padding = new Padding(16, 14, 16, 16);
            this.grbFormatNumber.RowGap = 2;
            this.grbFormatNumber.ShowCard = true;
            this.grbFormatNumber.Size = new Size(300, 200);
            this.grbFormatNumber.TabIndex = 67;
            this.grbFormatNumber.Title = "Số chữ số thập phân";
            this.grbFormatNumber.TitleColor = Color.FromArgb(71, 85, 105);
            this.grbFormatNumber.TitleFont = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point);
            this.grbFormatNumber.SetColumnSpan(txtNumSource, 2);
            this.grbFormatNumber.SetColumnSpan(pnlFormatActions, 3);
            this.grbFormatNumber.SetBreakBefore(lblHeadTruong, true);
            this.grbFormatNumber.SetBreakBefore(pnlFormatActions, true);
            // 
            // pnlFormatActions
            // 
            this.pnlFormatActions.Controls.Add(this.btnResetMacDinh);
            this.pnlFormatActions.Controls.Add(this.btnApDung);
            this.pnlFormatActions.Name = "pnlFormatActions";
            this.pnlFormatActions.Size = new Size(300, 42);
            this.pnlFormatActions.TabIndex = 68;
            // 
            // stkLeft
            // 
            this.stkLeft.Controls.Add(this.grpRegion);
            this.stkLeft.Controls.Add(this.grpMayIn);
            this.stkLeft.Controls.Add(this.grpThanhToan);
            this.stkLeft.Controls.Add(this.grpKhac);
            this.stkLeft.MinColumnWidth = 260;
            this.stkLeft.Name = "stkLeft";
            this.stkLeft.Size = new Size(340, 700);
            this.stkLeft.TabIndex = 69;
            // 
            // stkMain
            // 
            this.stkMain.Columns = 2;
            this.stkMain.Controls.Add(this.stkLeft);
            this.stkMain.Controls.Add(this.grbFormatNumber);
            this.stkMain.Dock = DockStyle.Top;
            this.stkMain.MinColumnWidth = 320;
            this.stkMain.Name = "stkMain";
            this.stkMain.Padding = new Padding(8, 0, 8, 8);
            this.stkMain.Size = new Size(900, 700);
            this.stkMain.TabIndex = 70;
            // 
            // pnlBody
            // 
            this.pnlBody.AutoScroll = true;
            this.pnlBody.BackColor = Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.stkMain);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new Size(920, 640);
            this.pnlBody.TabIndex = 0;
            // 
            // PanelCommonSetting
            // 
            this.BackColor = Color.FromArgb(245, 248, 253);
            this.Controls.Add(this.pnlBody);
            this.Font = new Font("Segoe UI", 9.75F, GraphicsUnit.Point);
            this.Name = "PanelCommonSetting";
            this.Size = new Size(920, 640);
            this.Load += new EventHandler(this.CommonSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numSoLanIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongCW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoLuongM3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoDai)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoRong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDoDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDonGia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThanhTien)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHSQDSoLuong)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTyLe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRoundNumber)).EndInit();
            this.grpRegion.ResumeLayout(false);
            this.grpMayIn.ResumeLayout(false);
            this.grpThanhToan.ResumeLayout(false);
            this.grpKhac.ResumeLayout(false);
            this.pnlFormatActions.ResumeLayout(false);
            this.grbFormatNumber.ResumeLayout(false);
            this.stkLeft.ResumeLayout(false);
            this.stkMain.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
