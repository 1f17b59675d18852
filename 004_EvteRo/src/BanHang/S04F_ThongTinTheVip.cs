/*
 * A lookup form that shows a VIP card's customer details once a code is chosen in the autocomplete
 * search box. Load fetches the card table and the autocomplete list. Pressing Enter in the search
 * box, or leaving it, runs BindValue, which finds the card row, fills the read-only fields and
 * passes the discount text to OnReload. The create button opens S07F_TheVip and reloads the
 * autocomplete list when that form closes.
 */
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_BanHang;

namespace EvteRo.BanHang
{
    public class S04F_ThongTinTheVip : SydaraForm
    {
        /// <summary>
        /// Card rows filled once in Load; BindValue searches it by the MaThe column, so it is null
        /// until Load has run.
        /// </summary>
        DataTable dtDSTheVip;
        private Label Label21;
        public AdaAutoCompleteTextBox txtMaTheVip1;
        private SydaraNumber txtDiemTichLuy;
        private SydaraTextBox txtDienThoai1;
        public SydaraTextBox txtMaTheVip;
        private AdaCheckBox chkSuDung;
        private SydaraTextBox txtDiaChi1;
        private SydaraNumber txtMucChietKhau;
        private AdaDateTimePicker dtpNgayPhatHanh;
        private SydaraTextBox txtTenKH1;
        private AdaDateTimePicker dtpNgayHetHan;
        private MetroFramework.Controls.MetroLink btnF3;
        private IContainer components = null;

        public S04F_ThongTinTheVip()
        {
            InitializeComponent();
        }

        private void S04F_ThongTinTheVip_Load(object sender, EventArgs e)
        {
            dtDSTheVip = PosBanHangs.LayThongTin_TheVip();
            txtMaTheVip1.aaLoadData = PosBanHangs.GetInfoTheVip();
            this.txtMaTheVip1.Focus();
        }

        private void txtMaTheVip1_Validated(object sender, EventArgs e)
        {
            // Leaving the box and pressing Enter both bind, so one choice can bind twice.
            BindValue();
        }

        private void txtMaTheVip1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                BindValue();
            }
        }
        /// <summary>
        /// Lấy Value liên quản đến Mã thẻ
        /// </summary>
        private void BindValue()
        {


            // An empty search box returns early, leaving the last card's values on screen.
            if (this.txtMaTheVip1.IsEmpty)
                return;

            try
            {
                this.txtMaTheVip.Text = this.txtMaTheVip1.aaValueCode;
                this.chkSuDung.Enabled = false;
                this.dtpNgayPhatHanh.Enabled = false;
                this.dtpNgayHetHan.Enabled = false;
                // Quotes are doubled for the filter syntax, e.g. code O'B becomes MaThe='O''B'.
                DataRow[] drs = dtDSTheVip.Select("MaThe='" + (this.txtMaTheVip.Text ?? "").Replace("'", "''") + "'");
                // With no match, txtMaTheVip shows the new code while the other fields keep the
                // previous card's values.
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    this.txtTenKH1.Text = Convert.ToString(dr["TenKH"]);
                    this.txtDiaChi1.Text = Convert.ToString(dr["DiaChi"]);
                    this.txtDienThoai1.Text = Convert.ToString(dr["DienThoai"]);
                    // Convert.ToDateTime and ToBoolean throw on DBNull, which stops the fill
                    // partway; the catch reports it and fields already set stay.
                    this.dtpNgayPhatHanh.Value = Convert.ToDateTime(dr["NgayPhatHanh"]);
                    this.dtpNgayHetHan.Value = Convert.ToDateTime(dr["NgayHetHan"]);
                    this.chkSuDung.Checked = Convert.ToBoolean(dr["SuDung"]);
                    this.txtMucChietKhau.Text = Convert.ToString(dr["MucChietKhau"]);
                    this.txtDiemTichLuy.Text = Convert.ToString(dr["DiemTichLuy"]);
                    // Runs only after every field is set, with the discount as text.
                    OnReload(false, false, txtMucChietKhau.Text);
                }
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);

            }
        }

        private void Label21_Click(object sender, EventArgs e)
        {

        }

        private void btnF3_Click(object sender, EventArgs e)
        {
            try
            {
                // Shown non-modally; failures inside the AfterClose reload are swallowed.
                S07F_TheVip f = new S07F_TheVip("");
                f.AfterClose += new PrineVo.AfterCloseEventHandler(() =>
                {
                    try
                    {
                        this.txtMaTheVip1.aaLoadData = PosBanHangs.GetInfoTheVip();
                    }
                    catch { }
                });
                f.Show();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        private void txtMaTheVip_aaTextChanged(object sender, EventArgs e)
        {

        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_ThongTinTheVip));
            this.Label21 = new System.Windows.Forms.Label();
            this.txtMaTheVip1 = new PrineVo.AdaAutoCompleteTextBox();
            this.txtDiemTichLuy = new PrineVo.SydaraNumber();
            this.txtDienThoai1 = new PrineVo.SydaraTextBox();
            this.txtMaTheVip = new PrineVo.SydaraTextBox();
            this.chkSuDung = new PrineVo.AdaCheckBox();
            this.txtDiaChi1 = new PrineVo.SydaraTextBox();
            this.txtMucChietKhau = new PrineVo.SydaraNumber();
            this.dtpNgayPhatHanh = new PrineVo.AdaDateTimePicker();
            this.txtTenKH1 = new PrineVo.SydaraTextBox();
            this.dtpNgayHetHan = new PrineVo.AdaDateTimePicker();
            this.btnF3 = new MetroFramework.Controls.MetroLink();
            this.SuspendLayout();
            // 
            // Label21
            // 
            this.Label21.BackColor = System.Drawing.Color.White;
            this.Label21.Font = new System.Drawing.Font("Arial", 17F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label21.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.Label21.Location = new System.Drawing.Point(8, 9);
            this.Label21.Name = "Label21";
            this.Label21.Size = new System.Drawing.Size(312, 38);
            this.Label21.TabIndex = 14;
            this.Label21.Tag = "s";
            this.Label21.Text = "Thông tin thẻ Vip";
            this.Label21.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Label21.Click += new System.EventHandler(this.Label21_Click);
            // 
            // txtMaTheVip1
            // 
            this.txtMaTheVip1.aaAutoFilter = true;
            this.txtMaTheVip1.aaColWidth = 100;
            this.txtMaTheVip1.aaDisplayValue = "Code";
            this.txtMaTheVip1.aaFilterSync = false;
            this.txtMaTheVip1.aaFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTheVip1.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtMaTheVip1.aaLabelWidth = 90;
            this.txtMaTheVip1.aaListColWidth = new System.Collections.Generic.List<string>() { "100" };
            this.txtMaTheVip1.aaNameWidth = 0;
            this.txtMaTheVip1.aaParaNameFilter = null;
            this.txtMaTheVip1.aaSelectAllFocus = true;
            this.txtMaTheVip1.aaShowField3 = false;
            this.txtMaTheVip1.aaShowField4 = false;
            this.txtMaTheVip1.aaShowField5 = false;
            this.txtMaTheVip1.aaText = "";
            this.txtMaTheVip1.aaTopSelect = 6;
            this.txtMaTheVip1.aaValueCode = "";
            this.txtMaTheVip1.aaValueName = "";
            this.txtMaTheVip1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip1.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.Label = "Tìm thẻ Vip";
            this.txtMaTheVip1.Location = new System.Drawing.Point(19, 68);
            this.txtMaTheVip1.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaTheVip1.Name = "txtMaTheVip1";
            this.txtMaTheVip1.Size = new System.Drawing.Size(454, 24);
            this.txtMaTheVip1.TabIndex = 1;
            this.txtMaTheVip1.Tag = "N";
            this.txtMaTheVip1.aaKeyDown += new PrineVo.AdaAutoCompleteTextBox.aaKeyDownHandler(this.txtMaTheVip1_aaKeyDown);
            this.txtMaTheVip1.Validated += new System.EventHandler(this.txtMaTheVip1_Validated);
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiemTichLuy.aaFontText = new System.Drawing.Font("Arial", 11.75F);
            this.txtDiemTichLuy.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemTichLuy.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtDiemTichLuy.aaLabelWidth = 90;
            this.txtDiemTichLuy.aaMaxLength = 20;
            this.txtDiemTichLuy.aaMultiline = false;
            this.txtDiemTichLuy.aaNegative = true;
            this.txtDiemTichLuy.aaOnlyNumber = true;
            this.txtDiemTichLuy.aaReadOnly = true;
            this.txtDiemTichLuy.aaSelectAllFocus = true;
            this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemTichLuy.aaVisibleText = true;
            this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtDiemTichLuy.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiemTichLuy.Label = "Điểm tích lũy";
            this.txtDiemTichLuy.Location = new System.Drawing.Point(19, 200);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.ReadOnly = false;
            this.txtDiemTichLuy.Size = new System.Drawing.Size(237, 28);
            this.txtDiemTichLuy.TabIndex = 8;
            this.txtDiemTichLuy.Tag = "";
            // 
            // txtDienThoai1
            // 
            this.txtDienThoai1.aaFontText = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDienThoai1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienThoai1.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtDienThoai1.aaLabelWidth = 90;
            this.txtDienThoai1.aaMaxLength = 32767;
            this.txtDienThoai1.aaMultiline = false;
            this.txtDienThoai1.aaReadOnly = true;
            this.txtDienThoai1.aaSelectAllFocus = true;
            this.txtDienThoai1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai1.aaVisibleText = true;
            this.txtDienThoai1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai1.BackColor = System.Drawing.Color.White;
            this.txtDienThoai1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDienThoai1.Label = "Điện thoại";
            this.txtDienThoai1.Location = new System.Drawing.Point(19, 144);
            this.txtDienThoai1.Name = "txtDienThoai1";
            this.txtDienThoai1.ReadOnly = false;
            this.txtDienThoai1.Size = new System.Drawing.Size(454, 28);
            this.txtDienThoai1.TabIndex = 5;
            this.txtDienThoai1.Tag = "";
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaBorderLine = true;
            this.txtMaTheVip.aaFontText = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTheVip.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtMaTheVip.aaLabelWidth = 90;
            this.txtMaTheVip.aaMaxLength = 32767;
            this.txtMaTheVip.aaMultiline = false;
            this.txtMaTheVip.aaReadOnly = true;
            this.txtMaTheVip.aaSelectAllFocus = true;
            this.txtMaTheVip.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTheVip.aaVisibleText = true;
            this.txtMaTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip.Label = "Mã thẻ Vip";
            this.txtMaTheVip.Location = new System.Drawing.Point(19, 64);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.ReadOnly = false;
            this.txtMaTheVip.Size = new System.Drawing.Size(454, 28);
            this.txtMaTheVip.TabIndex = 2;
            this.txtMaTheVip.Tag = "";
            this.txtMaTheVip.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtMaTheVip_aaTextChanged);
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(397, 201);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(77, 25);
            this.chkSuDung.TabIndex = 10;
            this.chkSuDung.Tag = "";
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = true;
            this.chkSuDung.UseCustomForeColor = true;
            this.chkSuDung.UseSelectable = true;
            this.chkSuDung.UseStyleColors = true;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtDiaChi1
            // 
            this.txtDiaChi1.aaFontText = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiaChi1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiaChi1.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtDiaChi1.aaLabelWidth = 90;
            this.txtDiaChi1.aaMaxLength = 32767;
            this.txtDiaChi1.aaMultiline = false;
            this.txtDiaChi1.aaReadOnly = true;
            this.txtDiaChi1.aaSelectAllFocus = true;
            this.txtDiaChi1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi1.aaVisibleText = true;
            this.txtDiaChi1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi1.BackColor = System.Drawing.Color.White;
            this.txtDiaChi1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiaChi1.Label = "Địa chỉ";
            this.txtDiaChi1.Location = new System.Drawing.Point(19, 117);
            this.txtDiaChi1.Name = "txtDiaChi1";
            this.txtDiaChi1.ReadOnly = false;
            this.txtDiaChi1.Size = new System.Drawing.Size(454, 28);
            this.txtDiaChi1.TabIndex = 4;
            this.txtDiaChi1.Tag = "";
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaCharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMucChietKhau.aaFontText = new System.Drawing.Font("Arial", 11.75F);
            this.txtMucChietKhau.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMucChietKhau.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtMucChietKhau.aaLabelWidth = 90;
            this.txtMucChietKhau.aaMaxLength = 20;
            this.txtMucChietKhau.aaMultiline = false;
            this.txtMucChietKhau.aaNegative = true;
            this.txtMucChietKhau.aaOnlyNumber = true;
            this.txtMucChietKhau.aaReadOnly = true;
            this.txtMucChietKhau.aaSelectAllFocus = true;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.aaVisibleText = true;
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new System.Drawing.Point(257, 200);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.ReadOnly = false;
            this.txtMucChietKhau.Size = new System.Drawing.Size(138, 26);
            this.txtMucChietKhau.TabIndex = 9;
            this.txtMucChietKhau.Tag = "";
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaForeColorLabel = System.Drawing.Color.Black;
            this.dtpNgayPhatHanh.aaLabelWidth = 90;
            this.dtpNgayPhatHanh.aaSeSelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2012, 8, 2, 0, 0, 0, 0), new System.DateTime(2012, 8, 2, 0, 0, 0, 0));
            this.dtpNgayPhatHanh.aaValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpNgayPhatHanh.aaVisibleText = true;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayPhatHanh.Label = "Ngày P.Hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(19, 173);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.ReadOnly = false;
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(235, 26);
            this.dtpNgayPhatHanh.TabIndex = 6;
            this.dtpNgayPhatHanh.Tag = "";
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTenKH1
            // 
            this.txtTenKH1.aaFontText = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenKH1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenKH1.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtTenKH1.aaLabelWidth = 90;
            this.txtTenKH1.aaMaxLength = 32767;
            this.txtTenKH1.aaMultiline = false;
            this.txtTenKH1.aaReadOnly = true;
            this.txtTenKH1.aaSelectAllFocus = true;
            this.txtTenKH1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH1.aaVisibleText = true;
            this.txtTenKH1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH1.BackColor = System.Drawing.Color.White;
            this.txtTenKH1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenKH1.Label = "Tên KH";
            this.txtTenKH1.Location = new System.Drawing.Point(19, 90);
            this.txtTenKH1.Name = "txtTenKH1";
            this.txtTenKH1.ReadOnly = false;
            this.txtTenKH1.Size = new System.Drawing.Size(454, 28);
            this.txtTenKH1.TabIndex = 3;
            this.txtTenKH1.Tag = "";
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaForeColorLabel = System.Drawing.Color.Black;
            this.dtpNgayHetHan.aaLabelWidth = 90;
            this.dtpNgayHetHan.aaSeSelectionRange = new System.Windows.Forms.SelectionRange(new System.DateTime(2012, 8, 2, 0, 0, 0, 0), new System.DateTime(2012, 8, 2, 0, 0, 0, 0));
            this.dtpNgayHetHan.aaValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.dtpNgayHetHan.aaVisibleText = true;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(257, 173);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.ReadOnly = false;
            this.dtpNgayHetHan.Size = new System.Drawing.Size(216, 26);
            this.dtpNgayHetHan.TabIndex = 7;
            this.dtpNgayHetHan.Tag = "";
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // btnF3
            // 
            this.btnF3.DisplayFocus = true;
            this.btnF3.Image = ((System.Drawing.Image)(resources.GetObject("btnF3.Image")));
            this.btnF3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF3.ImageSize = 32;
            this.btnF3.Location = new System.Drawing.Point(297, 9);
            this.btnF3.Name = "btnF3";
            this.btnF3.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnF3.NoFocusImage")));
            this.btnF3.Size = new System.Drawing.Size(116, 36);
            this.btnF3.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnF3.TabIndex = 12;
            this.btnF3.Text = "Tạo Thẻ Vip";
            this.btnF3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF3.UseSelectable = true;
            this.btnF3.UseStyleColors = true;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // S04F_ThongTinTheVip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 242);
            this.Controls.Add(this.txtMaTheVip);
            this.Controls.Add(this.btnF3);
            this.Controls.Add(this.txtMaTheVip1);
            this.Controls.Add(this.txtDiemTichLuy);
            this.Controls.Add(this.txtDienThoai1);
            this.Controls.Add(this.chkSuDung);
            this.Controls.Add(this.txtDiaChi1);
            this.Controls.Add(this.txtMucChietKhau);
            this.Controls.Add(this.dtpNgayPhatHanh);
            this.Controls.Add(this.txtTenKH1);
            this.Controls.Add(this.dtpNgayHetHan);
            this.Controls.Add(this.Label21);
            this.Name = "S04F_ThongTinTheVip";
            this.Padding = new System.Windows.Forms.Padding(10, 55, 10, 10);
            this.Text = "S04F_ThongTinTheVip";
            this.Load += new System.EventHandler(this.S04F_ThongTinTheVip_Load);
            this.Controls.SetChildIndex(this.Label21, 0);
            this.Controls.SetChildIndex(this.dtpNgayHetHan, 0);
            this.Controls.SetChildIndex(this.txtTenKH1, 0);
            this.Controls.SetChildIndex(this.dtpNgayPhatHanh, 0);
            this.Controls.SetChildIndex(this.txtMucChietKhau, 0);
            this.Controls.SetChildIndex(this.txtDiaChi1, 0);
            this.Controls.SetChildIndex(this.chkSuDung, 0);
            this.Controls.SetChildIndex(this.txtDienThoai1, 0);
            this.Controls.SetChildIndex(this.txtDiemTichLuy, 0);
            this.Controls.SetChildIndex(this.txtMaTheVip1, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.txtMaTheVip, 0);
            this.ResumeLayout(false);

        }
    }
}
