using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public partial class S00F_DKTonKho : global::PrineVo.SydaraForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer.
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::EvteRo.Pos_DanhMuc.S00F_DKTonKho));
            this.g = new global::PrineVo.AdaGrid();
            this.cboMaKho = new global::PrineVo.SydaraComboBox();
            this.dtpNgayNhap = new global::PrineVo.DateEditor();
            this.txtSoLuong = new global::PrineVo.SydaraNumber();
            this.txtThanhTien = new global::PrineVo.SydaraNumber();
            this.txtMota = new global::PrineVo.SydaraTextBox();
            this.txtID = new global::PrineVo.SydaraNumber();
            this.Label1 = new global::System.Windows.Forms.Label();
            this.txtNam = new global::PrineVo.SydaraNumber();
            this.txtSumThanhTien = new global::PrineVo.SydaraNumber();
            this.txtSumSoLuong = new global::PrineVo.SydaraNumber();
            this.Label2 = new global::System.Windows.Forms.Label();
            this.btnF5 = new global::FontAwesome.Sharp.NormalButton();
            this.btnF2 = new global::FontAwesome.Sharp.NormalButton();
            this.btnF3 = new global::FontAwesome.Sharp.NormalButton();
            this.txtTImKiem = new global::PrineVo.SydaraSearch();
            this.label3 = new global::System.Windows.Forms.Label();
            this.txtMaHang1 = new global::PrineVo.AdaAutoCompleteTextBox();
            ((global::System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right) 
            | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Top));
            this.g.AutoClipboard = true;
            this.g.BackColor = global::System.Drawing.Color.White;
            this.g.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t" +
    "";
            this.g.DragMode = global::C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new global::System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = global::C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = global::C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new global::System.Drawing.Point(3, 148);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((global::C1.Win.C1FlexGrid.ScrollFlags)((global::C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | global::C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = global::C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.Size = new global::System.Drawing.Size(1172, 354);
            this.g.TabIndex = 10;
            this.g.TabStop = false;
            this.g.DoubleClick += new global::System.EventHandler(this.g_DoubleClick);
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 100;
            this.cboMaKho.aaLabelWidth = 80;
            this.cboMaKho.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new global::System.Drawing.Point(204, 52);
            this.cboMaKho.Margin = new global::System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new global::System.Drawing.Size(392, 25);
            this.cboMaKho.TabIndex = 1;
            this.cboMaKho.aaItemChanged += new global::System.EventHandler(this.cboMaKho_aaItemSelected);
            // 
            // dtpNgayNhap
            // 
            this.dtpNgayNhap.aaLabelWidth = 80;
            this.dtpNgayNhap.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayNhap.BackColor = global::System.Drawing.Color.White;
            this.dtpNgayNhap.Label = "Ngày nhập";
            this.dtpNgayNhap.Location = new global::System.Drawing.Point(7, 77);
            this.dtpNgayNhap.Name = "dtpNgayNhap";
            this.dtpNgayNhap.AllowEdit = true;
            this.dtpNgayNhap.Size = new global::System.Drawing.Size(192, 24);
            this.dtpNgayNhap.TabIndex = 2;
            this.dtpNgayNhap.Value = new global::System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSoLuong.aaLabelWidth = 80;
            this.txtSoLuong.AllowEdit = true;
            this.txtSoLuong.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = global::System.Drawing.Color.White;
            this.txtSoLuong.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSoLuong.Label = "Số lượng";
            this.txtSoLuong.Location = new global::System.Drawing.Point(7, 107);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.NumValue = 0D;
            this.txtSoLuong.Size = new global::System.Drawing.Size(192, 24);
            this.txtSoLuong.TabIndex = 4;
            // 
            // txtThanhTien
            // 
            this.txtThanhTien.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtThanhTien.aaLabelWidth = 80;
            this.txtThanhTien.AllowEdit = true;
            this.txtThanhTien.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThanhTien.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThanhTien.BackColor = global::System.Drawing.Color.White;
            this.txtThanhTien.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtThanhTien.Label = "Thành tiền";
            this.txtThanhTien.Location = new global::System.Drawing.Point(205, 107);
            this.txtThanhTien.Name = "txtThanhTien";
            this.txtThanhTien.NumValue = 0D;
            this.txtThanhTien.Size = new global::System.Drawing.Size(203, 24);
            this.txtThanhTien.TabIndex = 5;
            // 
            // txtMota
            // 
            this.txtMota.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtMota.aaLabelWidth = 80;
            this.txtMota.AllowEdit = true;
            this.txtMota.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMota.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMota.BackColor = global::System.Drawing.Color.White;
            this.txtMota.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMota.Label = "Mô tả";
            this.txtMota.Location = new global::System.Drawing.Point(205, 79);
            this.txtMota.Name = "txtMota";
            this.txtMota.Size = new global::System.Drawing.Size(553, 25);
            this.txtMota.TabIndex = 3;
            this.txtMota.aaKeyDown += new global::PrineVo.aaKeyDownHandler(this.txtMota_aaKeyDown);
            // 
            // txtID
            // 
            this.txtID.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtID.AllowEdit = true;
            this.txtID.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID.BackColor = global::System.Drawing.Color.White;
            this.txtID.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID.Label = "ID";
            this.txtID.Location = new global::System.Drawing.Point(143, 415);
            this.txtID.Name = "txtID";
            this.txtID.NumValue = 0D;
            this.txtID.Size = new global::System.Drawing.Size(143, 24);
            this.txtID.TabIndex = 18;
            this.txtID.TabStop = false;
            this.txtID.Tag = "";
            this.txtID.Visible = false;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.ForeColor = global::System.Drawing.Color.Red;
            this.Label1.Location = new global::System.Drawing.Point(602, 58);
            this.Label1.Name = "Label1";
            this.Label1.Size = new global::System.Drawing.Size(11, 13);
            this.Label1.TabIndex = 93;
            this.Label1.Tag = "s,l";
            this.Label1.Text = "*";
            // 
            // txtNam
            // 
            this.txtNam.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtNam.aaLabelWidth = 80;
            this.txtNam.AllowEdit = false;
            this.txtNam.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNam.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNam.BackColor = global::System.Drawing.Color.White;
            this.txtNam.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtNam.Label = "Năm";
            this.txtNam.Location = new global::System.Drawing.Point(7, 52);
            this.txtNam.Name = "txtNam";
            this.txtNam.NumValue = 0D;
            this.txtNam.Size = new global::System.Drawing.Size(192, 24);
            this.txtNam.TabIndex = 0;
            this.txtNam.aaTextChanged += new global::PrineVo.aaTextChangedEventHandler(this.txtNam_aaTextChanged);
            // 
            // txtSumThanhTien
            // 
            this.txtSumThanhTien.FormatType = global::PrineVo.AdaTxtFormat._Double;
            this.txtSumThanhTien.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSumThanhTien.aaLabelWidth = 80;
            this.txtSumThanhTien.AllowEdit = false;
            this.txtSumThanhTien.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSumThanhTien.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Right | global::System.Windows.Forms.AnchorStyles.Bottom)));
            this.txtSumThanhTien.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSumThanhTien.BackColor = global::System.Drawing.Color.White;
            this.txtSumThanhTien.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSumThanhTien.Label = "Thành tiền";
            this.txtSumThanhTien.Location = new global::System.Drawing.Point(968, 508);
            this.txtSumThanhTien.Name = "txtSumThanhTien";
            this.txtSumThanhTien.NumValue = 0D;
            this.txtSumThanhTien.Size = new global::System.Drawing.Size(208, 24);
            this.txtSumThanhTien.TabIndex = 12;
            this.txtSumThanhTien.TabStop = false;
            this.txtSumThanhTien.Tag = "N";
            // 
            // txtSumSoLuong
            // 
            this.txtSumSoLuong.FormatType = global::PrineVo.AdaTxtFormat._Double;
            this.txtSumSoLuong.aaForeColor = global::System.Drawing.SystemColors.WindowText;
            this.txtSumSoLuong.aaLabelWidth = 70;
            this.txtSumSoLuong.AllowEdit = false;
            this.txtSumSoLuong.aaTextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSumSoLuong.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Right | global::System.Windows.Forms.AnchorStyles.Bottom)));
            this.txtSumSoLuong.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSumSoLuong.BackColor = global::System.Drawing.Color.White;
            this.txtSumSoLuong.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtSumSoLuong.Label = "Số lượng";
            this.txtSumSoLuong.Location = new global::System.Drawing.Point(801, 508);
            this.txtSumSoLuong.Name = "txtSumSoLuong";
            this.txtSumSoLuong.NumValue = 0D;
            this.txtSumSoLuong.Size = new global::System.Drawing.Size(161, 24);
            this.txtSumSoLuong.TabIndex = 11;
            this.txtSumSoLuong.TabStop = false;
            this.txtSumSoLuong.Tag = "N";
            // 
            // Label2
            // 
            this.Label2.BackColor = global::System.Drawing.Color.Transparent;
            this.Label2.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label2.Location = new global::System.Drawing.Point(414, 107);
            this.Label2.Name = "Label2";
            this.Label2.Size = new global::System.Drawing.Size(116, 24);
            this.Label2.TabIndex = 155;
            this.Label2.Text = "Mã hàng (barcode)";
            this.Label2.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Kind = global::FontAwesome.Sharp.ButtonKind.Delete;
            this.btnF5.Location = new global::System.Drawing.Point(918, 7);
            this.btnF5.Name = "btnF5";
            this.btnF5.Size = new global::System.Drawing.Size(59, 36);
            this.btnF5.TabIndex = 1506;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.Click += new global::System.EventHandler(this.btnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
            this.btnF2.Kind = global::FontAwesome.Sharp.ButtonKind.Edit;
            this.btnF2.Location = new global::System.Drawing.Point(813, 7);
            this.btnF2.Name = "btnF2";
            this.btnF2.Size = new global::System.Drawing.Size(58, 36);
            this.btnF2.TabIndex = 1505;
            this.btnF2.Text = "Sửa";
            this.btnF2.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.btnF2.Click += new global::System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
            this.btnF3.Kind = global::FontAwesome.Sharp.ButtonKind.Add;
            this.btnF3.Location = new global::System.Drawing.Point(704, 7);
            this.btnF3.Name = "btnF3";
            this.btnF3.Size = new global::System.Drawing.Size(69, 36);
            this.btnF3.TabIndex = 1504;
            this.btnF3.Text = "Thêm";
            this.btnF3.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            this.btnF3.Click += new global::System.EventHandler(this.btnAdd_Click);
            // 
            // txtTImKiem
            // 
            // 
            // 
            // 
            this.txtTImKiem.CustomButton.Image = ((global::System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new global::System.Drawing.Point(324, 1);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new global::System.Drawing.Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new global::System.Drawing.Point(821, 108);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = global::System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new global::System.Drawing.Size(346, 23);
            this.txtTImKiem.TabIndex = 1508;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTImKiem.WaterMarkFont = new global::System.Drawing.Font("Segoe UI", 12F, global::System.Drawing.FontStyle.Italic, global::System.Drawing.GraphicsUnit.Pixel);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new global::System.Drawing.Point(767, 114);
            this.label3.Name = "label3";
            this.label3.Size = new global::System.Drawing.Size(49, 13);
            this.label3.TabIndex = 1507;
            this.label3.Text = "Tìm kiếm";
            // 
            // txtMaHang1
            // 
            this.txtMaHang1.aaAcceptNextControl = false;
            this.txtMaHang1.aaAutoFilter = false;
            this.txtMaHang1.aaColWidth = 150;
            this.txtMaHang1.aaDisplayValue = "Code";
            this.txtMaHang1.aaFont = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaHang1.aaForeColor = global::System.Drawing.Color.Blue;
            this.txtMaHang1.aaLabelWidth = 0;
            this.txtMaHang1.aaNameWidth = 350;
            this.txtMaHang1.aaParaNameFilter = null;
            this.txtMaHang1.aaText = "";
            this.txtMaHang1.aaTopSelect = 6;
            this.txtMaHang1.aaValueCode = "";
            this.txtMaHang1.aaValueName = "";
            this.txtMaHang1.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaHang1.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(247)))));
            this.txtMaHang1.Font = new global::System.Drawing.Font("Arial", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaHang1.Label = "Label";
            this.txtMaHang1.Location = new global::System.Drawing.Point(532, 108);
            this.txtMaHang1.Margin = new global::System.Windows.Forms.Padding(4);
            this.txtMaHang1.Name = "txtMaHang1";
            this.txtMaHang1.Size = new global::System.Drawing.Size(226, 24);
            this.txtMaHang1.TabIndex = 1512;
            this.txtMaHang1.Tag = "N";
            this.txtMaHang1.aaKeyDown += new global::PrineVo.AdaAutoCompleteTextBox.aaKeyDownHandler(this.txtMaHang1_aaKeyDown);
            // 
            // S00F_DKTonKho
            // 
            this.ClientSize = new global::System.Drawing.Size(1180, 534);
            this.Controls.Add(this.txtMaHang1);
            this.Controls.Add(this.txtTImKiem);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF2);
            this.Controls.Add(this.btnF3);
            this.Controls.Add(this.txtSoLuong);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.txtSumSoLuong);
            this.Controls.Add(this.txtSumThanhTien);
            this.Controls.Add(this.txtNam);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.cboMaKho);
            this.Controls.Add(this.txtMota);
            this.Controls.Add(this.txtThanhTien);
            this.Controls.Add(this.dtpNgayNhap);
            this.Controls.Add(this.g);
            this.Controls.Add(this.txtID);
            this.Name = "S00F_DKTonKho";
            this.Text = "TỒN KHO ĐẦU KỲ";
            this.Load += new global::System.EventHandler(this.S00F_DKTonKho_Load);
            this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.txtID, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.dtpNgayNhap, 0);
            this.Controls.SetChildIndex(this.txtThanhTien, 0);
            this.Controls.SetChildIndex(this.txtMota, 0);
            this.Controls.SetChildIndex(this.cboMaKho, 0);
            this.Controls.SetChildIndex(this.Label1, 0);
            this.Controls.SetChildIndex(this.txtNam, 0);
            this.Controls.SetChildIndex(this.txtSumThanhTien, 0);
            this.Controls.SetChildIndex(this.txtSumSoLuong, 0);
            this.Controls.SetChildIndex(this.Label2, 0);
            this.Controls.SetChildIndex(this.txtSoLuong, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.txtTImKiem, 0);
            this.Controls.SetChildIndex(this.txtMaHang1, 0);
            ((global::System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private global::System.ComponentModel.IContainer components = null;
        private global::PrineVo.AdaGrid g;
        private global::PrineVo.SydaraComboBox cboMaKho;
        private global::PrineVo.DateEditor dtpNgayNhap;
        private global::PrineVo.SydaraNumber txtSoLuong;
        private global::PrineVo.SydaraNumber txtThanhTien;
        private global::PrineVo.SydaraTextBox txtMota;
        private global::PrineVo.SydaraNumber txtID;
        private global::System.Windows.Forms.Label Label1;
        private global::PrineVo.SydaraNumber txtNam;
        private global::PrineVo.SydaraNumber txtSumThanhTien;
        private global::PrineVo.SydaraNumber txtSumSoLuong;
        private global::System.Windows.Forms.Label Label2;
        protected global::FontAwesome.Sharp.NormalButton btnF5;
        protected global::FontAwesome.Sharp.NormalButton btnF2;
        protected global::FontAwesome.Sharp.NormalButton btnF3;
        private global::PrineVo.SydaraSearch txtTImKiem;
        private global::System.Windows.Forms.Label label3;
        private global::PrineVo.AdaAutoCompleteTextBox txtMaHang1;
    }
}
