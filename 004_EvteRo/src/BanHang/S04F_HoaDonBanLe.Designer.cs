using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using PrineVo.FormExtensions;
using PrineVo.Controls;
using FontAwesome.Sharp;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBanLe : MetroFramework.Forms.MetroForm, IFormAddTap, IFormEdit
    {
        /// <summary>
        /// Designer layout; SuspendLayout/BeginInit pairs must stay matched with the
        /// ResumeLayout/EndInit calls at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanLe));
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.btnBarCode = new PrineVo.Controls.FlatButton();
            this.Label19 = new System.Windows.Forms.Label();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboMaNVKD = new PrineVo.SydaraComboBox();
            this.txtSoLuong1 = new PrineVo.SydaraNumber();
            this.Label2 = new System.Windows.Forms.Label();
            this.txtMaHang1 = new PrineVo.BarcodeTextBox();
            this.cboBarcode = new PrineVo.SydaraComboBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.Label7 = new System.Windows.Forms.Label();
            this.Label6 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnTaoTheVip = new PrineVo.Controls.FlatButton();
            this.btnLuu = new PrineVo.Controls.FlatButton();
            this.btnKMai = new PrineVo.Controls.FlatButton();
            this.btnF2 = new PrineVo.Controls.FlatButton();
            this.btnF4 = new PrineVo.Controls.FlatButton();
            this.btnF3 = new PrineVo.Controls.FlatButton();
            this.btnF5 = new PrineVo.Controls.FlatButton();
            this.btnF8 = new PrineVo.Controls.FlatButton();
            this.btnChonMayIn = new PrineVo.Controls.FlatButton();
            this.btnIn = new PrineVo.Controls.FlatButton();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.Label3 = new System.Windows.Forms.Label();
            this.ctmSettingActions = new PrineVo.FlatSettingMenuStrip(this.components);
            this.btnESC = new PrineVo.Controls.FlatButton();
            this.tabInfo = new MetroFramework.Controls.MetroTabControl();
            this.pageMoRong = new MetroFramework.Controls.MetroTabPage();
            this.txtTongTien = new System.Windows.Forms.TextBox();
            this.cboHinhThuc = new PrineVo.SydaraComboBox();
            this.txtMaTheVip = new PrineVo.SydaraComboBox();
            this.txtMucChietKhau = new PrineVo.SydaraNumber();
            this.txtDiemTichLuy = new PrineVo.SydaraNumber();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtTenKH = new PrineVo.SydaraTextBox();
            this.lblLineHeader = new System.Windows.Forms.Label();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.cboThueSuat = new PrineVo.SydaraComboBox();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTienTraLai = new PrineVo.SydaraNumber();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtTienKhachDua = new PrineVo.SydaraNumber();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtTienCKMaster = new PrineVo.SydaraNumber();
            this.txtCK = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.pageInfo = new MetroFramework.Controls.MetroTabPage();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.lblThanhToanOnline = new System.Windows.Forms.Label();
            this.txtSoHoaDon = new PrineVo.SydaraTextBox();
            this.dtpNgayHoaDon = new PrineVo.DateEditor();
            this.txtSoSeri = new PrineVo.SydaraTextBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtID1 = new PrineVo.SydaraTextBox();
            this.pageMayIn = new MetroFramework.Controls.MetroTabPage();
            this.ckbUpdateSL = new PrineVo.AdaCheckBox();
            this.btnSettingSuaMauIn = new FontAwesome.Sharp.NormalButton();
            this.btnSettingLuuThietLap = new FontAwesome.Sharp.NormalButton();
            this.lblSettingMayInMacDinh = new System.Windows.Forms.Label();
            this.cboSettingMayIn = new MetroFramework.Controls.MetroComboBox();
            this.lblSettingSoLanIn = new System.Windows.Forms.Label();
            this.numSettingSoLanIn = new System.Windows.Forms.NumericUpDown();
            this.lblUser = new System.Windows.Forms.Label();
            this.chkSTTien = new PrineVo.AdaCheckBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.grpTheVip = new System.Windows.Forms.GroupBox();
            this.g = new PrineVo.AdaGrid();
            this.btnDeleteRow = new PrineVo.Controls.FlatButton();
            this.pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.grpBarcode.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.pageMoRong.SuspendLayout();
            this.pageInfo.SuspendLayout();
            this.pageMayIn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSettingSoLanIn)).BeginInit();
            this.grpTheVip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpBarcode.BackColor = System.Drawing.Color.Transparent;
            this.grpBarcode.Controls.Add(this.btnBarCode);
            this.grpBarcode.Controls.Add(this.Label19);
            this.grpBarcode.Controls.Add(this.cboMaKho);
            this.grpBarcode.Controls.Add(this.cboMaNVKD);
            this.grpBarcode.Controls.Add(this.txtSoLuong1);
            this.grpBarcode.Controls.Add(this.Label2);
            this.grpBarcode.Controls.Add(this.txtMaHang1);
            this.grpBarcode.Controls.Add(this.cboBarcode);
            this.grpBarcode.ForeColor = System.Drawing.Color.FromArgb(100, 44, 16);
            this.grpBarcode.Location = new System.Drawing.Point(8, 14);
            this.grpBarcode.Margin = new System.Windows.Forms.Padding(4);
            this.grpBarcode.MinimumSize = new System.Drawing.Size(653, 127);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Padding = new System.Windows.Forms.Padding(4);
            this.grpBarcode.Size = new System.Drawing.Size(827, 127);
            this.grpBarcode.TabIndex = 1;
            this.grpBarcode.TabStop = false;
            this.grpBarcode.Tag = "s,l";
            this.grpBarcode.Text = "Nhấn F6 để di chuyển con chuột vào ô quét   ";
            this.grpBarcode.Enter += new System.EventHandler(this.grpBarcode_Enter);
            // 
            // btnBarCode
            // 
            this.btnBarCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBarCode.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnBarCode.BorderRadius = 5;
            this.btnBarCode.BorderSize = 1;
            this.btnBarCode.ButtonDialog = PrineVo.Controls.ButtonDialog.Cancel;
            this.btnBarCode.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnBarCode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(55, 159, 113);
            this.btnBarCode.FlatAppearance.BorderSize = 0;
            this.btnBarCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(0, 239, 239, 239);
            this.btnBarCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(0, 224, 224, 224);
            this.btnBarCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBarCode.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBarCode.ForeColor = System.Drawing.Color.FromArgb(55, 159, 113);
            this.btnBarCode.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnBarCode.IconChar = FontAwesome.Sharp.IconChar.Barcode;
            this.btnBarCode.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnBarCode.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBarCode.IconSize = 50;
            this.btnBarCode.Location = new System.Drawing.Point(733, 18);
            this.btnBarCode.Margin = new System.Windows.Forms.Padding(4);
            this.btnBarCode.Name = "btnBarCode";
            this.btnBarCode.Size = new System.Drawing.Size(92, 106);
            this.btnBarCode.TabIndex = 5;
            this.btnBarCode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnBarCode.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnBarCode.UseThemeColor = true;
            this.btnBarCode.UseVisualStyleBackColor = false;
            // 
            // Label19
            // 
            this.Label19.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Label19.AutoSize = true;
            this.Label19.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label19.ForeColor = System.Drawing.Color.Blue;
            this.Label19.Location = new System.Drawing.Point(307, 1);
            this.Label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label19.Name = "Label19";
            this.Label19.Size = new System.Drawing.Size(388, 20);
            this.Label19.TabIndex = 17;
            this.Label19.Tag = "N";
            this.Label19.Text = "Nhập vài ký tự tìm kiếm, nhấn phím Enter để chọn ";
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 80;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 200;
            this.cboMaKho.aaParaNameFilter = null;
            this.cboMaKho.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.White;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(7, 92);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(724, 30);
            this.cboMaKho.TabIndex = 29;
            // 
            // cboMaNVKD
            // 
            this.cboMaNVKD.aaCodeWidth = 80;
            this.cboMaNVKD.aaLabel = "Nhân viên bán hàng";
            this.cboMaNVKD.aaLabelWidth = 200;
            this.cboMaNVKD.aaParaNameFilter = null;
            this.cboMaNVKD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNVKD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVKD.BackColor = System.Drawing.Color.White;
            this.cboMaNVKD.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVKD.Label = "Nhân viên bán hàng";
            this.cboMaNVKD.Location = new System.Drawing.Point(7, 63);
            this.cboMaNVKD.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboMaNVKD.Name = "cboMaNVKD";
            this.cboMaNVKD.Size = new System.Drawing.Size(724, 28);
            this.cboMaNVKD.TabIndex = 0;
            // 
            // txtSoLuong1
            // 
            this.txtSoLuong1.aaForeColor = System.Drawing.Color.Blue;
            this.txtSoLuong1.aaLabelWidth = 37;
            this.txtSoLuong1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong1.BackColor = System.Drawing.Color.White;
            this.txtSoLuong1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong1.HideLabel = true;
            this.txtSoLuong1.Label = "SL";
            this.txtSoLuong1.Location = new System.Drawing.Point(197, 26);
            this.txtSoLuong1.Margin = new System.Windows.Forms.Padding(4);
            this.txtSoLuong1.Name = "txtSoLuong1";
            this.txtSoLuong1.Size = new System.Drawing.Size(76, 26);
            this.txtSoLuong1.TabIndex = 0;
            this.txtSoLuong1.Tag = "N";
            this.txtSoLuong1.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtSoLuong1_aaKeyDown);
            // 
            // Label2
            // 
            this.Label2.BackColor = System.Drawing.Color.Transparent;
            this.Label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label2.Location = new System.Drawing.Point(12, 22);
            this.Label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(189, 39);
            this.Label2.TabIndex = 1;
            this.Label2.Text = "Mã hàng (barcode)";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMaHang1
            // 
            this.txtMaHang1.aaAcceptNextControl = false;
            this.txtMaHang1.aaAutoFilter = false;
            this.txtMaHang1.aaCodeWidth = 0;
            this.txtMaHang1.aaColWidth = 200;
            this.txtMaHang1.aaDisplayValue = "Code";
            this.txtMaHang1.aaFont = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaHang1.aaForeColor = System.Drawing.Color.Blue;
            this.txtMaHang1.aaLabel = "";
            this.txtMaHang1.aaLabelWidth = 0;
            this.txtMaHang1.aaListColWidth = ((System.Collections.Generic.List<string>)(resources.GetObject("txtMaHang1.aaListColWidth")));
            this.txtMaHang1.aaNameWidth = 450;
            this.txtMaHang1.aaParaNameFilter = "@strFilter";
            this.txtMaHang1.aaText = "";
            this.txtMaHang1.aaTopSelect = 15;
            this.txtMaHang1.aaValueCode = "";
            this.txtMaHang1.aaValueName = "";
            this.txtMaHang1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHang1.BackColor = System.Drawing.Color.FromArgb(228, 237, 247);
            this.txtMaHang1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMaHang1.CurrentGrid = null;
            this.txtMaHang1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaHang1.HideLabel = true;
            this.txtMaHang1.Label = "";
            this.txtMaHang1.Location = new System.Drawing.Point(276, 25);
            this.txtMaHang1.LookupKey = null;
            this.txtMaHang1.Margin = new System.Windows.Forms.Padding(5);
            this.txtMaHang1.Name = "txtMaHang1";
            this.txtMaHang1.OnSelectedItem = null;
            this.txtMaHang1.ShowName = false;
            this.txtMaHang1.Size = new System.Drawing.Size(247, 33);
            this.txtMaHang1.TabIndex = 10001;
            this.txtMaHang1.Tag = "N";
            this.txtMaHang1.aaKeyDown += new PrineVo.AdaAutoCompleteTextBox.aaKeyDownHandler(this.txtMaHang1_aaKeyDown);
            this.txtMaHang1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMaHang1_KeyUp);
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaCodeWidth = 500;
            this.cboBarcode.aaLabel = "Tìm tên hàng";
            this.cboBarcode.aaLabelWidth = 129;
            this.cboBarcode.aaMaxDropDownItems = 20;
            this.cboBarcode.aaParaNameFilter = null;
            this.cboBarcode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBarcode.Label = "Tìm tên hàng";
            this.cboBarcode.Location = new System.Drawing.Point(550, 25);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.ShowName = false;
            this.cboBarcode.Size = new System.Drawing.Size(181, 34);
            this.cboBarcode.TabIndex = 10000;
            this.ToolTip1.SetToolTip(this.cboBarcode, "Tìm theo tên hàng");
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblTonKho.Location = new System.Drawing.Point(12, 149);
            this.lblTonKho.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.OnFetchStock = null;
            this.lblTonKho.Size = new System.Drawing.Size(82, 22);
            this.lblTonKho.TabIndex = 4;
            this.lblTonKho.Tag = "S,L";
            this.lblTonKho.Text = "SL tồn :";
            this.lblTonKho.ViewStockSetting = true;
            // 
            // Label7
            // 
            this.Label7.BackColor = System.Drawing.Color.White;
            this.Label7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label7.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.Label7.Location = new System.Drawing.Point(0, 508);
            this.Label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label7.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(191, 44);
            this.Label7.TabIndex = 13;
            this.Label7.Tag = "s";
            this.Label7.Text = "Tiền trả lại";
            this.Label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label6
            // 
            this.Label6.BackColor = System.Drawing.Color.White;
            this.Label6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label6.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.Label6.Location = new System.Drawing.Point(0, 466);
            this.Label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label6.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(191, 44);
            this.Label6.TabIndex = 12;
            this.Label6.Tag = "s";
            this.Label6.Text = "Tiền khách đưa";
            this.Label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label5
            // 
            this.Label5.BackColor = System.Drawing.Color.White;
            this.Label5.Font = new System.Drawing.Font("Arial", 12.25F, System.Drawing.FontStyle.Bold);
            this.Label5.ForeColor = System.Drawing.Color.Red;
            this.Label5.Location = new System.Drawing.Point(4, 425);
            this.Label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label5.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(129, 44);
            this.Label5.TabIndex = 11;
            this.Label5.Tag = "s";
            this.Label5.Text = "Tổng cộng";
            this.Label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTaoTheVip
            // 
            this.btnTaoTheVip.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnTaoTheVip.BorderRadius = 5;
            this.btnTaoTheVip.BorderSize = 1;
            this.btnTaoTheVip.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnTaoTheVip.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnTaoTheVip.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnTaoTheVip.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnTaoTheVip.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaoTheVip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTaoTheVip.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnTaoTheVip.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnTaoTheVip.IconChar = FontAwesome.Sharp.IconChar.AddressCard;
            this.btnTaoTheVip.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnTaoTheVip.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoTheVip.IconSize = 22;
            this.btnTaoTheVip.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnTaoTheVip.Location = new System.Drawing.Point(196, 11);
            this.btnTaoTheVip.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnTaoTheVip.Name = "btnTaoTheVip";
            this.btnTaoTheVip.Size = new System.Drawing.Size(132, 34);
            this.btnTaoTheVip.TabIndex = 233;
            this.btnTaoTheVip.Text = "Tạo thẻ vip";
            this.btnTaoTheVip.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ToolTip1.SetToolTip(this.btnTaoTheVip, "F10");
            this.btnTaoTheVip.UseThemeColor = true;
            this.btnTaoTheVip.UseVisualStyleBackColor = false;
            this.btnTaoTheVip.Click += new System.EventHandler(this.btnTaoTheVip_Click);
            // 
            // btnLuu
            // 
            this.btnLuu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnLuu.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnLuu.BorderRadius = 5;
            this.btnLuu.BorderSize = 1;
            this.btnLuu.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnLuu.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnLuu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnLuu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnLuu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLuu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnLuu.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnLuu.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnLuu.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnLuu.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnLuu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLuu.IconSize = 26;
            this.btnLuu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLuu.Location = new System.Drawing.Point(419, 5);
            this.btnLuu.Margin = new System.Windows.Forms.Padding(5);
            this.btnLuu.Name = "btnLuu";
            this.btnLuu.Size = new System.Drawing.Size(128, 50);
            this.btnLuu.TabIndex = 233;
            this.btnLuu.Tag = "N";
            this.btnLuu.Text = "Lưu tạm\r\n(F9)";
            this.btnLuu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnLuu, "F9");
            this.btnLuu.UseThemeColor = true;
            this.btnLuu.UseVisualStyleBackColor = false;
            this.btnLuu.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnKMai
            // 
            this.btnKMai.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnKMai.BorderRadius = 5;
            this.btnKMai.BorderSize = 1;
            this.btnKMai.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnKMai.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnKMai.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnKMai.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnKMai.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKMai.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKMai.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnKMai.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnKMai.IconChar = FontAwesome.Sharp.IconChar.Gift;
            this.btnKMai.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnKMai.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnKMai.IconSize = 22;
            this.btnKMai.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnKMai.Location = new System.Drawing.Point(5, 11);
            this.btnKMai.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnKMai.Name = "btnKMai";
            this.btnKMai.Size = new System.Drawing.Size(180, 34);
            this.btnKMai.TabIndex = 2;
            this.btnKMai.Text = "C.Trình K.Mãi (F9)";
            this.btnKMai.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ToolTip1.SetToolTip(this.btnKMai, "F8");
            this.btnKMai.UseThemeColor = true;
            this.btnKMai.UseVisualStyleBackColor = false;
            this.btnKMai.Click += new System.EventHandler(this.btnKMai_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF2.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF2.BorderRadius = 5;
            this.btnF2.BorderSize = 1;
            this.btnF2.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnF2.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnF2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnF2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnF2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnF2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF2.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnF2.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnF2.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF2.IconSize = 26;
            this.btnF2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF2.Location = new System.Drawing.Point(281, 5);
            this.btnF2.Margin = new System.Windows.Forms.Padding(5);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new System.Drawing.Size(128, 50);
            this.btnF2.TabIndex = 7;
            this.btnF2.Text = "Sửa (F2)";
            this.btnF2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF2, "F2");
            this.btnF2.UseThemeColor = true;
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF4
            // 
            this.btnF4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF4.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnF4.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnF4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnF4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnF4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF4.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.PaperPlane;
            this.btnF4.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 26;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Location = new System.Drawing.Point(5, 5);
            this.btnF4.Margin = new System.Windows.Forms.Padding(5);
            this.btnF4.Name = "btnF4";
            this.btnF4.Size = new System.Drawing.Size(128, 50);
            this.btnF4.TabIndex = 6;
            this.btnF4.Text = "Lưu  In \r\n(F4)";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF4, "F4");
            this.btnF4.UseThemeColor = true;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF3.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF3.BorderRadius = 5;
            this.btnF3.BorderSize = 1;
            this.btnF3.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnF3.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnF3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnF3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnF3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnF3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF3.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnF3.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnF3.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF3.IconSize = 26;
            this.btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF3.Location = new System.Drawing.Point(143, 5);
            this.btnF3.Margin = new System.Windows.Forms.Padding(5);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new System.Drawing.Size(128, 50);
            this.btnF3.TabIndex = 5;
            this.btnF3.Text = "Thêm (F3)";
            this.btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF3, "F3");
            this.btnF3.UseThemeColor = true;
            this.btnF3.UseVisualStyleBackColor = false;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // btnF5
            // 
            this.btnF5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF5.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF5.BorderRadius = 5;
            this.btnF5.BorderSize = 1;
            this.btnF5.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnF5.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnF5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnF5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(211, 211, 211);
            this.btnF5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnF5.ForeColor = System.Drawing.Color.Orange;
            this.btnF5.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.btnF5.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 26;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF5.Location = new System.Drawing.Point(208, 332);
            this.btnF5.Margin = new System.Windows.Forms.Padding(5);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new System.Drawing.Size(128, 50);
            this.btnF5.TabIndex = 242;
            this.btnF5.Text = "Xoá (F5)";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF5, "F5");
            this.btnF5.UseThemeColor = true;
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnF8.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnF8.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnF8.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnF8.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(211, 211, 211);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnF8.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnF8.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnF8.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 26;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Location = new System.Drawing.Point(364, 332);
            this.btnF8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnF8.Name = "btnF8";
            this.btnF8.Size = new System.Drawing.Size(128, 50);
            this.btnF8.TabIndex = 243;
            this.btnF8.Text = "Export (F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnF8, "F8");
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnChonMayIn
            // 
            this.btnChonMayIn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnChonMayIn.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnChonMayIn.BorderRadius = 5;
            this.btnChonMayIn.BorderSize = 1;
            this.btnChonMayIn.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnChonMayIn.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnChonMayIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.btnChonMayIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(211, 211, 211);
            this.btnChonMayIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonMayIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnChonMayIn.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnChonMayIn.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnChonMayIn.IconChar = FontAwesome.Sharp.IconChar.Gear;
            this.btnChonMayIn.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnChonMayIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonMayIn.IconSize = 26;
            this.btnChonMayIn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonMayIn.Location = new System.Drawing.Point(36, 332);
            this.btnChonMayIn.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnChonMayIn.Name = "btnChonMayIn";
            this.btnChonMayIn.Size = new System.Drawing.Size(145, 50);
            this.btnChonMayIn.TabIndex = 241;
            this.btnChonMayIn.Text = "Chọn máy in\r\n(Ctrl F9)";
            this.btnChonMayIn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ToolTip1.SetToolTip(this.btnChonMayIn, "F9");
            this.btnChonMayIn.UseThemeColor = true;
            this.btnChonMayIn.UseVisualStyleBackColor = false;
            this.btnChonMayIn.Click += new System.EventHandler(this.btnChonMayIn_Click);
            // 
            // btnIn
            // 
            this.btnIn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnIn.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnIn.BorderRadius = 5;
            this.btnIn.BorderSize = 1;
            this.btnIn.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnIn.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnIn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnIn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.btnIn.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnIn.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnIn.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnIn.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnIn.IconSize = 26;
            this.btnIn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnIn.Location = new System.Drawing.Point(5, 65);
            this.btnIn.Margin = new System.Windows.Forms.Padding(5);
            this.btnIn.Name = "btnIn";
            this.btnIn.Size = new System.Drawing.Size(128, 50);
            this.btnIn.TabIndex = 234;
            this.btnIn.Text = "In";
            this.ToolTip1.SetToolTip(this.btnIn, "F4");
            this.btnIn.UseThemeColor = true;
            this.btnIn.UseVisualStyleBackColor = false;
            this.btnIn.Click += new System.EventHandler(this.btnIn_Click);
            // 
            // Label1
            // 
            this.Label1.BackColor = System.Drawing.Color.White;
            this.Label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.Label1.Location = new System.Drawing.Point(0, 303);
            this.Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label1.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(133, 39);
            this.Label1.TabIndex = 10;
            this.Label1.Tag = "s";
            this.Label1.Text = "Thuế suất";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label4
            // 
            this.Label4.BackColor = System.Drawing.Color.White;
            this.Label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label4.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.Label4.Location = new System.Drawing.Point(3, 343);
            this.Label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label4.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(131, 39);
            this.Label4.TabIndex = 9;
            this.Label4.Tag = "s";
            this.Label4.Text = "Chiết khấu";
            this.Label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.White;
            this.label12.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.label12.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.label12.Location = new System.Drawing.Point(4, 386);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.MinimumSize = new System.Drawing.Size(124, 39);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(129, 39);
            this.label12.TabIndex = 8;
            this.label12.Tag = "s";
            this.label12.Text = "Tổng CK";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label3
            // 
            this.Label3.BackColor = System.Drawing.Color.White;
            this.Label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label3.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.Label3.Location = new System.Drawing.Point(0, 263);
            this.Label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label3.MinimumSize = new System.Drawing.Size(124, 39);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(133, 39);
            this.Label3.TabIndex = 8;
            this.Label3.Tag = "s";
            this.Label3.Text = "Tiền hàng";
            this.Label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctmSettingActions
            // 
            this.ctmSettingActions.HasTlsGenExcel = false;
            this.ctmSettingActions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmSettingActions.Name = "ctmSettingActions";
            this.ctmSettingActions.OnAudit = null;
            this.ctmSettingActions.Size = new System.Drawing.Size(221, 270);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnESC.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.BorderRadius = 5;
            this.btnESC.BorderSize = 1;
            this.btnESC.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnESC.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnESC.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnESC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnESC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ForeColor = System.Drawing.Color.Orange;
            this.btnESC.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowRight;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnESC.Location = new System.Drawing.Point(437, 9);
            this.btnESC.Margin = new System.Windows.Forms.Padding(4);
            this.btnESC.Name = "btnESC";
            this.btnESC.Size = new System.Drawing.Size(97, 37);
            this.btnESC.TabIndex = 3;
            this.btnESC.Text = "Ðóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.BtnESC_Click);
            // 
            // tabInfo
            // 
            this.tabInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.tabInfo.Controls.Add(this.pageMoRong);
            this.tabInfo.Controls.Add(this.pageInfo);
            this.tabInfo.Controls.Add(this.pageMayIn);
            this.tabInfo.Location = new System.Drawing.Point(836, 60);
            this.tabInfo.Margin = new System.Windows.Forms.Padding(4);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.SelectedIndex = 0;
            this.tabInfo.Size = new System.Drawing.Size(549, 603);
            this.tabInfo.TabIndex = 236;
            this.tabInfo.UseSelectable = true;
            // 
            // pageMoRong
            // 
            this.pageMoRong.BackColor = System.Drawing.Color.White;
            this.pageMoRong.Controls.Add(this.txtTongTien);
            this.pageMoRong.Controls.Add(this.cboHinhThuc);
            this.pageMoRong.Controls.Add(this.txtMaTheVip);
            this.pageMoRong.Controls.Add(this.txtMucChietKhau);
            this.pageMoRong.Controls.Add(this.txtDiemTichLuy);
            this.pageMoRong.Controls.Add(this.cboMaKH);
            this.pageMoRong.Controls.Add(this.txtTenKH);
            this.pageMoRong.Controls.Add(this.lblLineHeader);
            this.pageMoRong.Controls.Add(this.txtTienCK);
            this.pageMoRong.Controls.Add(this.cboThueSuat);
            this.pageMoRong.Controls.Add(this.txtTienHang);
            this.pageMoRong.Controls.Add(this.txtTienTraLai);
            this.pageMoRong.Controls.Add(this.txtDienThoai);
            this.pageMoRong.Controls.Add(this.Label3);
            this.pageMoRong.Controls.Add(this.txtDiaChi);
            this.pageMoRong.Controls.Add(this.Label7);
            this.pageMoRong.Controls.Add(this.label12);
            this.pageMoRong.Controls.Add(this.txtTienKhachDua);
            this.pageMoRong.Controls.Add(this.txtGhiChu);
            this.pageMoRong.Controls.Add(this.Label6);
            this.pageMoRong.Controls.Add(this.txtTienCKMaster);
            this.pageMoRong.Controls.Add(this.Label4);
            this.pageMoRong.Controls.Add(this.txtCK);
            this.pageMoRong.Controls.Add(this.Label1);
            this.pageMoRong.Controls.Add(this.Label5);
            this.pageMoRong.Controls.Add(this.txtTienThue);
            this.pageMoRong.HorizontalScrollbarBarColor = true;
            this.pageMoRong.HorizontalScrollbarHighlightOnWheel = false;
            this.pageMoRong.HorizontalScrollbarSize = 12;
            this.pageMoRong.Location = new System.Drawing.Point(4, 38);
            this.pageMoRong.Margin = new System.Windows.Forms.Padding(4);
            this.pageMoRong.Name = "pageMoRong";
            this.pageMoRong.Size = new System.Drawing.Size(541, 561);
            this.pageMoRong.TabIndex = 0;
            this.pageMoRong.Text = "Thông tin";
            this.pageMoRong.VerticalScrollbarBarColor = true;
            this.pageMoRong.VerticalScrollbarHighlightOnWheel = false;
            this.pageMoRong.VerticalScrollbarSize = 13;
            // 
            // txtTongTien
            // 
            this.txtTongTien.BackColor = System.Drawing.Color.White;
            this.txtTongTien.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTongTien.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.txtTongTien.ForeColor = System.Drawing.Color.Red;
            this.txtTongTien.Location = new System.Drawing.Point(205, 426);
            this.txtTongTien.Margin = new System.Windows.Forms.Padding(4);
            this.txtTongTien.MaxLength = 30;
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(326, 38);
            this.txtTongTien.TabIndex = 5;
            this.txtTongTien.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cboHinhThuc
            // 
            this.cboHinhThuc.aaCodeWidth = 80;
            this.cboHinhThuc.aaInsertRowNull = true;
            this.cboHinhThuc.aaLabel = "Hình thức thanh toán";
            this.cboHinhThuc.aaLabelWidth = 197;
            this.cboHinhThuc.aaMaxDropDownItems = 20;
            this.cboHinhThuc.aaParaNameFilter = null;
            this.cboHinhThuc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboHinhThuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHinhThuc.BackColor = System.Drawing.Color.White;
            this.cboHinhThuc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboHinhThuc.Label = "Hình thức thanh toán";
            this.cboHinhThuc.Location = new System.Drawing.Point(1, 231);
            this.cboHinhThuc.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboHinhThuc.Name = "cboHinhThuc";
            this.cboHinhThuc.Size = new System.Drawing.Size(532, 31);
            this.cboHinhThuc.TabIndex = 196;
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaCodeWidth = 120;
            this.txtMaTheVip.aaInsertRowNull = true;
            this.txtMaTheVip.aaLabel = "Thẻ VIP";
            this.txtMaTheVip.aaLabelWidth = 120;
            this.txtMaTheVip.aaMaxDropDownItems = 20;
            this.txtMaTheVip.aaParaNameFilter = null;
            this.txtMaTheVip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaTheVip.Label = "Thẻ VIP";
            this.txtMaTheVip.Location = new System.Drawing.Point(4, 4);
            this.txtMaTheVip.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.Size = new System.Drawing.Size(533, 31);
            this.txtMaTheVip.TabIndex = 95;
            this.txtMaTheVip.aaItemChanged += new System.EventHandler(this.txtMaTheVip_aaItemChanged);
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMucChietKhau.aaLabelWidth = 83;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.AllowEdit = false;
            this.txtMucChietKhau.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new System.Drawing.Point(301, 38);
            this.txtMucChietKhau.Margin = new System.Windows.Forms.Padding(4);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.Size = new System.Drawing.Size(235, 26);
            this.txtMucChietKhau.TabIndex = 194;
            this.txtMucChietKhau.Tag = "";
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemTichLuy.aaLabelWidth = 128;
            this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemTichLuy.AllowEdit = false;
            this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtDiemTichLuy.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiemTichLuy.Label = "Điểm tích lũy";
            this.txtDiemTichLuy.Location = new System.Drawing.Point(4, 36);
            this.txtDiemTichLuy.Margin = new System.Windows.Forms.Padding(4);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.Size = new System.Drawing.Size(240, 26);
            this.txtDiemTichLuy.TabIndex = 193;
            this.txtDiemTichLuy.Tag = "";
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 120;
            this.cboMaKH.aaLabel = "K.Hàng";
            this.cboMaKH.aaLabelWidth = 120;
            this.cboMaKH.aaMaxDropDownItems = 20;
            this.cboMaKH.aaParaNameFilter = null;
            this.cboMaKH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.BackColor = System.Drawing.Color.White;
            this.cboMaKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKH.Label = "K.Hàng";
            this.cboMaKH.Location = new System.Drawing.Point(4, 71);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(533, 32);
            this.cboMaKH.TabIndex = 96;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemSelected);
            // 
            // txtTenKH
            // 
            this.txtTenKH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKH.aaLabelWidth = 120;
            this.txtTenKH.aaMultiline = false;
            this.txtTenKH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTenKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH.BackColor = System.Drawing.Color.White;
            this.txtTenKH.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenKH.Label = "Tên";
            this.txtTenKH.Location = new System.Drawing.Point(4, 100);
            this.txtTenKH.Margin = new System.Windows.Forms.Padding(4);
            this.txtTenKH.MaxLength = 0;
            this.txtTenKH.Name = "txtTenKH";
            this.txtTenKH.PasswordChar = '\0';
            this.txtTenKH.Size = new System.Drawing.Size(533, 32);
            this.txtTenKH.TabIndex = 192;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblLineHeader.BackColor = System.Drawing.Color.LightBlue;
            this.lblLineHeader.Location = new System.Drawing.Point(-8, 229);
            this.lblLineHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLineHeader.Name = "lblLineHeader";
            this.lblLineHeader.Size = new System.Drawing.Size(549, 1);
            this.lblLineHeader.TabIndex = 101;
            this.lblLineHeader.Tag = "N";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Blue;
            this.txtTienCK.aaLabelWidth = 0;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.ForeColor = System.Drawing.Color.Blue;
            this.txtTienCK.HideLabel = true;
            this.txtTienCK.Location = new System.Drawing.Point(205, 385);
            this.txtTienCK.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienCK.MinimumSize = new System.Drawing.Size(133, 39);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(328, 39);
            this.txtTienCK.TabIndex = 0;
            // 
            // cboThueSuat
            // 
            this.cboThueSuat.aaCodeWidth = 50;
            this.cboThueSuat.aaLabel = "Label";
            this.cboThueSuat.aaLabelWidth = 63;
            this.cboThueSuat.aaMaxDropDownItems = 3;
            this.cboThueSuat.aaParaNameFilter = null;
            this.cboThueSuat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboThueSuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboThueSuat.BackColor = System.Drawing.Color.White;
            this.cboThueSuat.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboThueSuat.HideLabel = true;
            this.cboThueSuat.Label = "Label";
            this.cboThueSuat.Location = new System.Drawing.Point(205, 304);
            this.cboThueSuat.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboThueSuat.MinimumSize = new System.Drawing.Size(75, 39);
            this.cboThueSuat.Name = "cboThueSuat";
            this.cboThueSuat.Size = new System.Drawing.Size(81, 39);
            this.cboThueSuat.TabIndex = 3;
            this.cboThueSuat.aaItemChanged += new System.EventHandler(this.cboThueSuat_aaItemChanged);
            this.cboThueSuat.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboThueSuat_KeyDown);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Blue;
            this.txtTienHang.aaLabelWidth = 28;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.Blue;
            this.txtTienHang.HideLabel = true;
            this.txtTienHang.Label = "T";
            this.txtTienHang.Location = new System.Drawing.Point(205, 263);
            this.txtTienHang.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienHang.MinimumSize = new System.Drawing.Size(133, 39);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(327, 39);
            this.txtTienHang.TabIndex = 0;
            this.txtTienHang.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTienHang_aaTextChanged);
            // 
            // txtTienTraLai
            // 
            this.txtTienTraLai.aaForeColor = System.Drawing.Color.Blue;
            this.txtTienTraLai.aaLabelWidth = 0;
            this.txtTienTraLai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienTraLai.AllowEdit = false;
            this.txtTienTraLai.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienTraLai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienTraLai.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienTraLai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienTraLai.ForeColor = System.Drawing.Color.Blue;
            this.txtTienTraLai.HideLabel = true;
            this.txtTienTraLai.Location = new System.Drawing.Point(205, 508);
            this.txtTienTraLai.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienTraLai.MinimumSize = new System.Drawing.Size(200, 39);
            this.txtTienTraLai.Name = "txtTienTraLai";
            this.txtTienTraLai.Size = new System.Drawing.Size(327, 39);
            this.txtTienTraLai.TabIndex = 7;
            this.txtTienTraLai.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTienTraLai_aaTextChanged);
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoai.aaLabelWidth = 120;
            this.txtDienThoai.aaMultiline = false;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienThoai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienThoai.Label = "Điện thoại";
            this.txtDienThoai.Location = new System.Drawing.Point(4, 162);
            this.txtDienThoai.Margin = new System.Windows.Forms.Padding(4);
            this.txtDienThoai.MaxLength = 0;
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.PasswordChar = '\0';
            this.txtDienThoai.Size = new System.Drawing.Size(533, 32);
            this.txtDienThoai.TabIndex = 6;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.aaMultiline = false;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(4, 130);
            this.txtDiaChi.Margin = new System.Windows.Forms.Padding(4);
            this.txtDiaChi.MaxLength = 0;
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.PasswordChar = '\0';
            this.txtDiaChi.Size = new System.Drawing.Size(533, 32);
            this.txtDiaChi.TabIndex = 5;
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Green;
            this.txtTienKhachDua.aaLabelWidth = 0;
            this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.Blue;
            this.txtTienKhachDua.HideLabel = true;
            this.txtTienKhachDua.Location = new System.Drawing.Point(205, 466);
            this.txtTienKhachDua.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienKhachDua.MinimumSize = new System.Drawing.Size(200, 39);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(328, 39);
            this.txtTienKhachDua.TabIndex = 6;
            this.txtTienKhachDua.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTienKhachDua_TextChanged);
            this.txtTienKhachDua.TextChanged += new System.EventHandler(this.txtTienKhachDua_TextChanged);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.aaMultiline = false;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.Location = new System.Drawing.Point(4, 194);
            this.txtGhiChu.Margin = new System.Windows.Forms.Padding(4);
            this.txtGhiChu.MaxLength = 0;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(533, 32);
            this.txtGhiChu.TabIndex = 10;
            this.txtGhiChu.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtGhiChu_aaTextChanged);
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // txtTienCKMaster
            // 
            this.txtTienCKMaster.aaForeColor = System.Drawing.Color.Blue;
            this.txtTienCKMaster.aaLabelWidth = 0;
            this.txtTienCKMaster.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCKMaster.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienCKMaster.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCKMaster.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienCKMaster.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCKMaster.ForeColor = System.Drawing.Color.Blue;
            this.txtTienCKMaster.HideLabel = true;
            this.txtTienCKMaster.Location = new System.Drawing.Point(287, 345);
            this.txtTienCKMaster.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienCKMaster.MinimumSize = new System.Drawing.Size(211, 39);
            this.txtTienCKMaster.Name = "txtTienCKMaster";
            this.txtTienCKMaster.Size = new System.Drawing.Size(247, 39);
            this.txtTienCKMaster.TabIndex = 2;
            this.txtTienCKMaster.Leave += new System.EventHandler(this.txtTienCK_Leave);
            this.txtTienCKMaster.Validated += new System.EventHandler(this.txtTienCKMaster_Validated);
            // 
            // txtCK
            // 
            this.txtCK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCK.aaLabelWidth = 0;
            this.txtCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCK.BackColor = System.Drawing.SystemColors.Window;
            this.txtCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCK.ForeColor = System.Drawing.Color.Blue;
            this.txtCK.HideLabel = true;
            this.txtCK.Location = new System.Drawing.Point(205, 345);
            this.txtCK.Margin = new System.Windows.Forms.Padding(4);
            this.txtCK.MinimumSize = new System.Drawing.Size(73, 39);
            this.txtCK.Name = "txtCK";
            this.txtCK.Size = new System.Drawing.Size(80, 39);
            this.txtCK.TabIndex = 1;
            this.txtCK.Leave += new System.EventHandler(this.txtCK_Leave);
            this.txtCK.Validated += new System.EventHandler(this.txtCK_Validated);
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Blue;
            this.txtTienThue.aaLabelWidth = 0;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.SystemColors.Window;
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.ForeColor = System.Drawing.Color.Blue;
            this.txtTienThue.HideLabel = true;
            this.txtTienThue.LabelHeight = 32;
            this.txtTienThue.Location = new System.Drawing.Point(287, 304);
            this.txtTienThue.Margin = new System.Windows.Forms.Padding(4);
            this.txtTienThue.MinimumSize = new System.Drawing.Size(209, 39);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(247, 39);
            this.txtTienThue.TabIndex = 4;
            this.txtTienThue.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTienThue_aaTextChanged);
            this.txtTienThue.Validated += new System.EventHandler(this.txtTienThue_Validated);
            // 
            // pageInfo
            // 
            this.pageInfo.Controls.Add(this.btnF5);
            this.pageInfo.Controls.Add(this.btnF8);
            this.pageInfo.Controls.Add(this.btnChonMayIn);
            this.pageInfo.Controls.Add(this.chkKhoaSo);
            this.pageInfo.Controls.Add(this.txtMaCNBP);
            this.pageInfo.Controls.Add(this.lblThanhToanOnline);
            this.pageInfo.Controls.Add(this.txtSoHoaDon);
            this.pageInfo.Controls.Add(this.dtpNgayHoaDon);
            this.pageInfo.Controls.Add(this.txtSoSeri);
            this.pageInfo.Controls.Add(this.dtpNgayHT);
            this.pageInfo.Controls.Add(this.cboMaNVLap);
            this.pageInfo.Controls.Add(this.txtID1);
            this.pageInfo.HorizontalScrollbarBarColor = true;
            this.pageInfo.HorizontalScrollbarHighlightOnWheel = false;
            this.pageInfo.HorizontalScrollbarSize = 12;
            this.pageInfo.Location = new System.Drawing.Point(4, 38);
            this.pageInfo.Margin = new System.Windows.Forms.Padding(4);
            this.pageInfo.Name = "pageInfo";
            this.pageInfo.Size = new System.Drawing.Size(541, 561);
            this.pageInfo.TabIndex = 1;
            this.pageInfo.Text = "Hóa đơn";
            this.pageInfo.VerticalScrollbarBarColor = true;
            this.pageInfo.VerticalScrollbarHighlightOnWheel = false;
            this.pageInfo.VerticalScrollbarSize = 13;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.White;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(338, 183);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(5);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(161, 24);
            this.chkKhoaSo.TabIndex = 163;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.aaLabelWidth = 120;
            this.txtMaCNBP.aaMultiline = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaCNBP.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(12, 149);
            this.txtMaCNBP.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaCNBP.MaxLength = 0;
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.PasswordChar = '\0';
            this.txtMaCNBP.Size = new System.Drawing.Size(524, 33);
            this.txtMaCNBP.TabIndex = 191;
            // 
            // lblThanhToanOnline
            // 
            this.lblThanhToanOnline.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblThanhToanOnline.BackColor = System.Drawing.Color.White;
            this.lblThanhToanOnline.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblThanhToanOnline.Location = new System.Drawing.Point(-21, 338);
            this.lblThanhToanOnline.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblThanhToanOnline.MinimumSize = new System.Drawing.Size(124, 39);
            this.lblThanhToanOnline.Name = "lblThanhToanOnline";
            this.lblThanhToanOnline.Size = new System.Drawing.Size(477, 39);
            this.lblThanhToanOnline.TabIndex = 239;
            this.lblThanhToanOnline.Tag = "s";
            this.lblThanhToanOnline.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoHoaDon.aaLabelWidth = 120;
            this.txtSoHoaDon.aaMultiline = false;
            this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHoaDon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHoaDon.BackColor = System.Drawing.Color.White;
            this.txtSoHoaDon.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoHoaDon.Label = "Số H.Đơn";
            this.txtSoHoaDon.Location = new System.Drawing.Point(12, 49);
            this.txtSoHoaDon.Margin = new System.Windows.Forms.Padding(4);
            this.txtSoHoaDon.MaxLength = 0;
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.PasswordChar = '\0';
            this.txtSoHoaDon.Size = new System.Drawing.Size(525, 33);
            this.txtSoHoaDon.TabIndex = 8;
            // 
            // dtpNgayHoaDon
            // 
            this.dtpNgayHoaDon.aaLabelWidth = 120;
            this.dtpNgayHoaDon.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHoaDon.BackColor = System.Drawing.Color.White;
            this.dtpNgayHoaDon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHoaDon.Label = "Ngày h.đơn";
            this.dtpNgayHoaDon.Location = new System.Drawing.Point(12, 84);
            this.dtpNgayHoaDon.Margin = new System.Windows.Forms.Padding(5);
            this.dtpNgayHoaDon.Name = "dtpNgayHoaDon";
            this.dtpNgayHoaDon.Size = new System.Drawing.Size(525, 33);
            this.dtpNgayHoaDon.SkipInitValue = false;
            this.dtpNgayHoaDon.TabIndex = 9;
            this.dtpNgayHoaDon.UseCustomBackColor = false;
            // 
            // txtSoSeri
            // 
            this.txtSoSeri.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoSeri.aaLabelWidth = 120;
            this.txtSoSeri.aaMultiline = false;
            this.txtSoSeri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoSeri.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSoSeri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoSeri.BackColor = System.Drawing.Color.White;
            this.txtSoSeri.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoSeri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoSeri.Label = "Số seri";
            this.txtSoSeri.Location = new System.Drawing.Point(12, 17);
            this.txtSoSeri.Margin = new System.Windows.Forms.Padding(4);
            this.txtSoSeri.MaxLength = 0;
            this.txtSoSeri.Name = "txtSoSeri";
            this.txtSoSeri.PasswordChar = '\0';
            this.txtSoSeri.Size = new System.Drawing.Size(525, 31);
            this.txtSoSeri.TabIndex = 7;
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.aaLabelWidth = 120;
            this.dtpNgayHT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(12, 244);
            this.dtpNgayHT.Margin = new System.Windows.Forms.Padding(5);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(525, 33);
            this.dtpNgayHT.SkipInitValue = false;
            this.dtpNgayHT.TabIndex = 2;
            this.dtpNgayHT.UseCustomBackColor = false;
            this.dtpNgayHT.Visible = false;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 100;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 128;
            this.cboMaNVLap.aaParaNameFilter = null;
            this.cboMaNVLap.AllowEdit = false;
            this.cboMaNVLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.White;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(11, 117);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(0);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(527, 30);
            this.cboMaNVLap.TabIndex = 11;
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID1.aaLabelWidth = 120;
            this.txtID1.aaMultiline = false;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1.AllowEdit = false;
            this.txtID1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.White;
            this.txtID1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "ID";
            this.txtID1.Location = new System.Drawing.Point(12, 212);
            this.txtID1.Margin = new System.Windows.Forms.Padding(4);
            this.txtID1.MaxLength = 0;
            this.txtID1.Name = "txtID1";
            this.txtID1.PasswordChar = '\0';
            this.txtID1.Size = new System.Drawing.Size(525, 31);
            this.txtID1.TabIndex = 12;
            // 
            // pageMayIn
            // 
            this.pageMayIn.Controls.Add(this.ckbUpdateSL);
            this.pageMayIn.Controls.Add(this.btnSettingSuaMauIn);
            this.pageMayIn.Controls.Add(this.btnSettingLuuThietLap);
            this.pageMayIn.Controls.Add(this.lblSettingMayInMacDinh);
            this.pageMayIn.Controls.Add(this.cboSettingMayIn);
            this.pageMayIn.Controls.Add(this.lblSettingSoLanIn);
            this.pageMayIn.Controls.Add(this.numSettingSoLanIn);
            this.pageMayIn.HorizontalScrollbarBarColor = true;
            this.pageMayIn.HorizontalScrollbarHighlightOnWheel = false;
            this.pageMayIn.HorizontalScrollbarSize = 12;
            this.pageMayIn.Location = new System.Drawing.Point(4, 38);
            this.pageMayIn.Margin = new System.Windows.Forms.Padding(4);
            this.pageMayIn.Name = "pageMayIn";
            this.pageMayIn.Size = new System.Drawing.Size(541, 561);
            this.pageMayIn.TabIndex = 2;
            this.pageMayIn.Tag = "N";
            this.pageMayIn.Text = "Thiết lập In";
            this.pageMayIn.VerticalScrollbarBarColor = true;
            this.pageMayIn.VerticalScrollbarHighlightOnWheel = false;
            this.pageMayIn.VerticalScrollbarSize = 13;
            // 
            // ckbUpdateSL
            // 
            this.ckbUpdateSL.aaLabel = "cập nhật số lượng khi trùng mã barcode";
            this.ckbUpdateSL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.ckbUpdateSL.AutoSize = true;
            this.ckbUpdateSL.BackColor = System.Drawing.Color.White;
            this.ckbUpdateSL.Checked = true;
            this.ckbUpdateSL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbUpdateSL.Enabled = false;
            this.ckbUpdateSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ckbUpdateSL.Label = "cập nhật số lượng khi trùng mã barcode";
            this.ckbUpdateSL.Location = new System.Drawing.Point(48, 244);
            this.ckbUpdateSL.Margin = new System.Windows.Forms.Padding(5);
            this.ckbUpdateSL.Name = "ckbUpdateSL";
            this.ckbUpdateSL.Size = new System.Drawing.Size(325, 24);
            this.ckbUpdateSL.TabIndex = 1522;
            this.ckbUpdateSL.Text = "cập nhật số lượng khi trùng mã barcode";
            this.ckbUpdateSL.UseCustomBackColor = false;
            this.ckbUpdateSL.UseCustomForeColor = false;
            this.ckbUpdateSL.UseSelectable = false;
            this.ckbUpdateSL.UseStyleColors = false;
            this.ckbUpdateSL.UseVisualStyleBackColor = false;
            // 
            // btnSettingSuaMauIn
            // 
            this.btnSettingSuaMauIn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSettingSuaMauIn.BackColor = System.Drawing.Color.White;
            this.btnSettingSuaMauIn.BorderRadius = 5;
            this.btnSettingSuaMauIn.BorderSize = 1;
            this.btnSettingSuaMauIn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnSettingSuaMauIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSettingSuaMauIn.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSettingSuaMauIn.ForeColor = System.Drawing.Color.Gray;
            this.btnSettingSuaMauIn.IconChar = FontAwesome.Sharp.IconChar.PenToSquare;
            this.btnSettingSuaMauIn.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSettingSuaMauIn.IconSize = 22;
            this.btnSettingSuaMauIn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSettingSuaMauIn.Kind = FontAwesome.Sharp.ButtonKind.Info;
            this.btnSettingSuaMauIn.Location = new System.Drawing.Point(189, 149);
            this.btnSettingSuaMauIn.Margin = new System.Windows.Forms.Padding(4);
            this.btnSettingSuaMauIn.Name = "btnSettingSuaMauIn";
            this.btnSettingSuaMauIn.Padding = new System.Windows.Forms.Padding(1);
            this.btnSettingSuaMauIn.Size = new System.Drawing.Size(153, 42);
            this.btnSettingSuaMauIn.TabIndex = 1521;
            this.btnSettingSuaMauIn.Text = "Sửa mẫu in";
            this.btnSettingSuaMauIn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSettingSuaMauIn.UseThemeColor = true;
            this.btnSettingSuaMauIn.UseVisualStyleBackColor = false;
            this.btnSettingSuaMauIn.Click += new System.EventHandler(this.btnSettingSuaMauIn_Click);
            // 
            // btnSettingLuuThietLap
            // 
            this.btnSettingLuuThietLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSettingLuuThietLap.BackColor = System.Drawing.Color.White;
            this.btnSettingLuuThietLap.BorderRadius = 5;
            this.btnSettingLuuThietLap.BorderSize = 1;
            this.btnSettingLuuThietLap.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnSettingLuuThietLap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSettingLuuThietLap.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSettingLuuThietLap.ForeColor = System.Drawing.Color.Gray;
            this.btnSettingLuuThietLap.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSettingLuuThietLap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSettingLuuThietLap.IconSize = 22;
            this.btnSettingLuuThietLap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSettingLuuThietLap.Kind = FontAwesome.Sharp.ButtonKind.Success;
            this.btnSettingLuuThietLap.Location = new System.Drawing.Point(12, 149);
            this.btnSettingLuuThietLap.Margin = new System.Windows.Forms.Padding(4);
            this.btnSettingLuuThietLap.Name = "btnSettingLuuThietLap";
            this.btnSettingLuuThietLap.Padding = new System.Windows.Forms.Padding(1);
            this.btnSettingLuuThietLap.Size = new System.Drawing.Size(153, 42);
            this.btnSettingLuuThietLap.TabIndex = 1520;
            this.btnSettingLuuThietLap.Text = "Lưu máy in";
            this.btnSettingLuuThietLap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSettingLuuThietLap.UseThemeColor = true;
            this.btnSettingLuuThietLap.UseVisualStyleBackColor = false;
            this.btnSettingLuuThietLap.Click += new System.EventHandler(this.btnSettingLuuThietLap_Click);
            // 
            // lblSettingMayInMacDinh
            // 
            this.lblSettingMayInMacDinh.AutoSize = true;
            this.lblSettingMayInMacDinh.BackColor = System.Drawing.Color.White;
            this.lblSettingMayInMacDinh.Location = new System.Drawing.Point(8, 18);
            this.lblSettingMayInMacDinh.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSettingMayInMacDinh.Name = "lblSettingMayInMacDinh";
            this.lblSettingMayInMacDinh.Size = new System.Drawing.Size(137, 16);
            this.lblSettingMayInMacDinh.TabIndex = 15;
            this.lblSettingMayInMacDinh.Text = "Chọn máy in mặc định";
            // 
            // cboSettingMayIn
            // 
            this.cboSettingMayIn.FormattingEnabled = true;
            this.cboSettingMayIn.ItemHeight = 23;
            this.cboSettingMayIn.Location = new System.Drawing.Point(8, 46);
            this.cboSettingMayIn.Margin = new System.Windows.Forms.Padding(4);
            this.cboSettingMayIn.Name = "cboSettingMayIn";
            this.cboSettingMayIn.Size = new System.Drawing.Size(521, 29);
            this.cboSettingMayIn.TabIndex = 12;
            this.cboSettingMayIn.UseSelectable = true;
            // 
            // lblSettingSoLanIn
            // 
            this.lblSettingSoLanIn.AutoSize = true;
            this.lblSettingSoLanIn.BackColor = System.Drawing.Color.White;
            this.lblSettingSoLanIn.Location = new System.Drawing.Point(15, 102);
            this.lblSettingSoLanIn.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSettingSoLanIn.Name = "lblSettingSoLanIn";
            this.lblSettingSoLanIn.Size = new System.Drawing.Size(58, 16);
            this.lblSettingSoLanIn.TabIndex = 14;
            this.lblSettingSoLanIn.Text = "Số lần in";
            // 
            // numSettingSoLanIn
            // 
            this.numSettingSoLanIn.Location = new System.Drawing.Point(87, 94);
            this.numSettingSoLanIn.Margin = new System.Windows.Forms.Padding(4);
            this.numSettingSoLanIn.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numSettingSoLanIn.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSettingSoLanIn.Name = "numSettingSoLanIn";
            this.numSettingSoLanIn.Size = new System.Drawing.Size(73, 22);
            this.numSettingSoLanIn.TabIndex = 13;
            this.numSettingSoLanIn.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lblUser
            // 
            this.lblUser.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.lblUser.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblUser.ForeColor = System.Drawing.Color.FromArgb(192, 64, 0);
            this.lblUser.Location = new System.Drawing.Point(905, 836);
            this.lblUser.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUser.Name = "lblUser";
            this.lblUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblUser.Size = new System.Drawing.Size(488, 22);
            this.lblUser.TabIndex = 240;
            this.lblUser.Tag = "n";
            this.lblUser.Text = "Người dùng: ";
            this.lblUser.Click += new System.EventHandler(this.lblUser_Click);
            // 
            // chkSTTien
            // 
            this.chkSTTien.aaLabel = "Sửa trường tiền";
            this.chkSTTien.BackColor = System.Drawing.Color.FromArgb(228, 237, 247);
            this.chkSTTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSTTien.Label = "Sửa trường tiền";
            this.chkSTTien.Location = new System.Drawing.Point(-133, 62);
            this.chkSTTien.Margin = new System.Windows.Forms.Padding(5);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(129, 30);
            this.chkSTTien.TabIndex = 94;
            this.chkSTTien.Text = "Sửa trường tiền";
            this.chkSTTien.UseCustomBackColor = false;
            this.chkSTTien.UseCustomForeColor = false;
            this.chkSTTien.UseSelectable = false;
            this.chkSTTien.UseStyleColors = false;
            this.chkSTTien.UseVisualStyleBackColor = false;
            this.chkSTTien.Visible = false;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 70;
            this.dtpNgayLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayLap.Label = "Ngày";
            this.dtpNgayLap.Location = new System.Drawing.Point(456, 143);
            this.dtpNgayLap.Margin = new System.Windows.Forms.Padding(5);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(235, 33);
            this.dtpNgayLap.SkipInitValue = false;
            this.dtpNgayLap.TabIndex = 97;
            this.dtpNgayLap.UseCustomBackColor = false;
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID2.aaLabelWidth = 92;
            this.txtID2.aaMultiline = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Số phiếu";
            this.txtID2.Location = new System.Drawing.Point(115, 144);
            this.txtID2.Margin = new System.Windows.Forms.Padding(4);
            this.txtID2.MaxLength = 0;
            this.txtID2.Name = "txtID2";
            this.txtID2.PasswordChar = '\0';
            this.txtID2.Size = new System.Drawing.Size(323, 32);
            this.txtID2.TabIndex = 0;
            // 
            // grpTheVip
            // 
            this.grpTheVip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.grpTheVip.BackColor = System.Drawing.Color.White;
            this.grpTheVip.Controls.Add(this.btnTaoTheVip);
            this.grpTheVip.Controls.Add(this.btnKMai);
            this.grpTheVip.Controls.Add(this.btnESC);
            this.grpTheVip.Location = new System.Drawing.Point(839, 10);
            this.grpTheVip.Margin = new System.Windows.Forms.Padding(0);
            this.grpTheVip.Name = "grpTheVip";
            this.grpTheVip.Padding = new System.Windows.Forms.Padding(0);
            this.grpTheVip.Size = new System.Drawing.Size(545, 52);
            this.grpTheVip.TabIndex = 95;
            this.grpTheVip.TabStop = false;
            this.grpTheVip.Tag = "N";
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,MaKho";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.Transparent;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DeleteRowAction = null;
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(4, 181);
            this.g.Margin = new System.Windows.Forms.Padding(0);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Top;
            this.g.Size = new System.Drawing.Size(823, 669);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterDeleteRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterDeleteRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // btnDeleteRow
            // 
            this.btnDeleteRow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnDeleteRow.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnDeleteRow.BorderRadius = 5;
            this.btnDeleteRow.BorderSize = 1;
            this.btnDeleteRow.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDeleteRow.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnDeleteRow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDeleteRow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.btnDeleteRow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnDeleteRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteRow.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteRow.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnDeleteRow.HoverBorderColor = System.Drawing.Color.FromArgb(0, 156, 197);
            this.btnDeleteRow.IconChar = FontAwesome.Sharp.IconChar.Xmark;
            this.btnDeleteRow.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnDeleteRow.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDeleteRow.IconSize = 22;
            this.btnDeleteRow.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDeleteRow.Location = new System.Drawing.Point(700, 139);
            this.btnDeleteRow.Margin = new System.Windows.Forms.Padding(4);
            this.btnDeleteRow.Name = "btnDeleteRow";
            this.btnDeleteRow.Padding = new System.Windows.Forms.Padding(1);
            this.btnDeleteRow.Size = new System.Drawing.Size(133, 34);
            this.btnDeleteRow.TabIndex = 240;
            this.btnDeleteRow.Text = "Xóa dòng";
            this.btnDeleteRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDeleteRow.UseThemeColor = true;
            this.btnDeleteRow.UseVisualStyleBackColor = false;
            this.btnDeleteRow.Click += new System.EventHandler(this.btnDeleteRow_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlButtons.Controls.Add(this.btnF4);
            this.pnlButtons.Controls.Add(this.btnF3);
            this.pnlButtons.Controls.Add(this.btnF2);
            this.pnlButtons.Controls.Add(this.btnLuu);
            this.pnlButtons.Controls.Add(this.btnIn);
            this.pnlButtons.Location = new System.Drawing.Point(833, 672);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(4);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(565, 124);
            this.pnlButtons.TabIndex = 242;
            // 
            // S04F_HoaDonBanLe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnESC;
            this.ClientSize = new System.Drawing.Size(1412, 862);
            this.ContextMenuStrip = this.ctmSettingActions;
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.btnDeleteRow);
            this.Controls.Add(this.grpBarcode);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.grpTheVip);
            this.Controls.Add(this.tabInfo);
            this.Controls.Add(this.lblTonKho);
            this.Controls.Add(this.chkSTTien);
            this.Controls.Add(this.g);
            this.Controls.Add(this.dtpNgayLap);
            this.Controls.Add(this.txtID2);
            this.DisplayHeader = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.MinimumSize = new System.Drawing.Size(800, 554);
            this.Name = "S04F_HoaDonBanLe";
            this.Padding = new System.Windows.Forms.Padding(13, 31, 13, 12);
            this.Text = "Hóa Đơn Bán Lẻ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S04F_HoaDonBanLe_FormClosing);
            this.Load += new System.EventHandler(this.S04F_HoaDonBanLe_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.tabInfo.ResumeLayout(false);
            this.pageMoRong.ResumeLayout(false);
            this.pageMoRong.PerformLayout();
            this.pageInfo.ResumeLayout(false);
            this.pageInfo.PerformLayout();
            this.pageMayIn.ResumeLayout(false);
            this.pageMayIn.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSettingSoLanIn)).EndInit();
            this.grpTheVip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
