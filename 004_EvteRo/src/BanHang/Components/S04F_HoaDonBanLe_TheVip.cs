/*
 * Shows a VIP card's customer details in a panel during a retail sale. BindTheVip takes a card
 * code, looks it up in the cached dtDSTheVip table, fills the fields from the first matching row
 * and returns that row. RefreshControl blanks the fields again for the next sale. The table stays
 * cached across calls, so later lookups reuse it without reloading.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using MetroFramework.Controls;
 
namespace EvteRo.BanHang.Components
{
    public class S04F_HoaDonBanLe_TheVip : MetroUserControl
    {
        /// <summary>
        /// Card rows searched by BindTheVip. The field is public, so a caller may set or clear it,
        /// and it is reloaded only when it is null or has no rows.
        /// </summary>
        public DataTable dtDSTheVip;

        public SydaraNumber txtDiemTichLuy;

        public SydaraTextBox txtDienThoai1;

        public AdaCheckBox chkSuDung;

        public SydaraNumber txtMucChietKhau;

        public SydaraTextBox txtTenKH1;

        public SydaraTextBox txtDiaChi1;

        public SydaraTextBox txtMaTheVip;

        public Label label10;

        public Label Label21;

        public FontAwesome.Sharp.SecondaryButton btnClose;

        public AdaDateTimePicker dtpNgayPhatHanh;

        public AdaDateTimePicker dtpNgayHetHan;

        private IContainer components = null;

        public S04F_HoaDonBanLe_TheVip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets the panel for a new sale; the phone field is cleared and the locked controls
        /// stay locked.
        /// </summary>
        public void RefreshControl()
        {
            txtMaTheVip.Text = "";
            txtTenKH1.Text = "";
            txtDiaChi1.Text = "";
            txtDienThoai1.Text = "";
            dtpNgayPhatHanh.Value = DateTime.Now;
            dtpNgayHetHan.Value = DateTime.Now;
            txtDiemTichLuy.Text = "0";
            txtMucChietKhau.Text = "0";
            chkSuDung.Checked = false;
        }

        /// <summary>
        /// Returns null for an empty code, for no match, or for any exception, which is logged. The
        /// code text is set and the three controls are disabled before the lookup, so this happens
        /// even when nothing matches.
        /// </summary>
        public DataRow BindTheVip(string maTheVip)
        {
            if (string.IsNullOrEmpty(maTheVip))
                return null;
            try
            {
                txtMaTheVip.Text = maTheVip;
                chkSuDung.Enabled = false;
                dtpNgayPhatHanh.Enabled = false;
                dtpNgayHetHan.Enabled = false;
                if (dtDSTheVip == null || dtDSTheVip.Rows.Count <= 0)
                {
                    dtDSTheVip = PosBanHangs.LayThongTin_TheVip();
                }

                // Quotes are doubled so a code like A'B stays inside the filter literal. Both
                // sides are trimmed, so "V01 " matches "V01".
                DataRow[] RowThe = dtDSTheVip.Select("trim(MaThe)=trim('" + maTheVip.Replace("'", "''") + "')");
                if (RowThe.Length > 0)
                {
                    DataRow dataRow = RowThe[0];
                    txtTenKH1.Text = Convert.ToString(dataRow["TenKH"]);
                    txtDiaChi1.Text = Convert.ToString(dataRow["DiaChi"]);
                    txtDienThoai1.Text = Convert.ToString(dataRow["DienThoai"]);
                    // Convert.ToDateTime throws on DBNull. The catch then returns null with the
                    // name, address and phone already filled.
                    dtpNgayPhatHanh.Value = Convert.ToDateTime(dataRow["NgayPhatHanh"]);
                    dtpNgayHetHan.Value = Convert.ToDateTime(dataRow["NgayHetHan"]);
                    chkSuDung.Checked = Convert.ToBoolean(dataRow["SuDung"]);
                    txtMucChietKhau.Text = Convert.ToString(dataRow["MucChietKhau"]);
                    txtDiemTichLuy.Text = Convert.ToString(dataRow["DiemTichLuy"]);
                    return RowThe[0];
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }

            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.label10 = new Label();
            this.txtDiemTichLuy = new SydaraNumber();
            this.txtDienThoai1 = new SydaraTextBox();
            this.chkSuDung = new AdaCheckBox();
            this.txtMucChietKhau = new SydaraNumber();
            this.txtTenKH1 = new SydaraTextBox();
            this.txtDiaChi1 = new SydaraTextBox();
            this.txtMaTheVip = new SydaraTextBox();
            this.Label21 = new Label();
            this.btnClose = new FontAwesome.Sharp.SecondaryButton();
            this.dtpNgayPhatHanh = new AdaDateTimePicker();
            this.dtpNgayHetHan = new AdaDateTimePicker();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label10.BackColor = Color.LightBlue;
            this.label10.Location = new Point(0, 48);
            this.label10.Margin = new Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new Size(655, 1);
            this.label10.TabIndex = 175;
            // 
            // txtDiemTichLuy
            // 
            this.txtDiemTichLuy.aaCharacterCasing = CharacterCasing.Normal;
            this.txtDiemTichLuy.aaFontText = new Font("Arial", 11.75f);
            this.txtDiemTichLuy.aaForeColor = SystemColors.WindowText;
            this.txtDiemTichLuy.aaForeColorLabel = Color.Black;
            this.txtDiemTichLuy.aaLabelWidth = 90;
            this.txtDiemTichLuy.aaMaxLength = 20;
            this.txtDiemTichLuy.aaMultiline = false;
            this.txtDiemTichLuy.aaNegative = true;
            this.txtDiemTichLuy.aaOnlyNumber = true;
            this.txtDiemTichLuy.aaReadOnly = true;
            this.txtDiemTichLuy.aaSelectAllFocus = true;
            this.txtDiemTichLuy.aaTextAlign = HorizontalAlignment.Right;
            this.txtDiemTichLuy.aaVisibleText = true;
            this.txtDiemTichLuy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDiemTichLuy.BackColor = Color.White;
            this.txtDiemTichLuy.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDiemTichLuy.Label = "Điểm tích lũy";
            this.txtDiemTichLuy.Location = new Point(19, 219);
            this.txtDiemTichLuy.Margin = new Padding(4, 4, 4, 4);
            this.txtDiemTichLuy.Name = "txtDiemTichLuy";
            this.txtDiemTichLuy.ReadOnly = false;
            this.txtDiemTichLuy.Size = new Size(311, 30);
            this.txtDiemTichLuy.TabIndex = 9;
            this.txtDiemTichLuy.Tag = "N";
            // 
            // txtDienThoai1
            // 
            this.txtDienThoai1.aaFontText = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDienThoai1.aaForeColor = SystemColors.WindowText;
            this.txtDienThoai1.aaForeColorLabel = Color.Black;
            this.txtDienThoai1.aaLabelWidth = 90;
            this.txtDienThoai1.aaMaxLength = 32767;
            this.txtDienThoai1.aaMultiline = false;
            this.txtDienThoai1.aaReadOnly = true;
            this.txtDienThoai1.aaSelectAllFocus = true;
            this.txtDienThoai1.aaTextAlign = HorizontalAlignment.Left;
            this.txtDienThoai1.aaVisibleText = true;
            this.txtDienThoai1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDienThoai1.BackColor = Color.White;
            this.txtDienThoai1.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDienThoai1.Label = "Điện thoại";
            this.txtDienThoai1.Location = new Point(19, 160);
            this.txtDienThoai1.Margin = new Padding(4, 4, 4, 4);
            this.txtDienThoai1.Name = "txtDienThoai1";
            this.txtDienThoai1.ReadOnly = false;
            this.txtDienThoai1.Size = new Size(599, 31);
            this.txtDienThoai1.TabIndex = 6;
            this.txtDienThoai1.Tag = "N";
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.BackColor = Color.White;
            this.chkSuDung.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new Point(523, 223);
            this.chkSuDung.Margin = new Padding(5, 5, 5, 5);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new Size(104, 30);
            this.chkSuDung.TabIndex = 11;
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
            this.txtMucChietKhau.aaCharacterCasing = CharacterCasing.Normal;
            this.txtMucChietKhau.aaFontText = new Font("Arial", 11.75f);
            this.txtMucChietKhau.aaForeColor = SystemColors.WindowText;
            this.txtMucChietKhau.aaForeColorLabel = Color.Black;
            this.txtMucChietKhau.aaLabelWidth = 90;
            this.txtMucChietKhau.aaMaxLength = 20;
            this.txtMucChietKhau.aaMultiline = false;
            this.txtMucChietKhau.aaNegative = true;
            this.txtMucChietKhau.aaOnlyNumber = true;
            this.txtMucChietKhau.aaReadOnly = true;
            this.txtMucChietKhau.aaSelectAllFocus = true;
            this.txtMucChietKhau.aaTextAlign = HorizontalAlignment.Right;
            this.txtMucChietKhau.aaVisibleText = true;
            this.txtMucChietKhau.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = Color.White;
            this.txtMucChietKhau.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new Point(336, 220);
            this.txtMucChietKhau.Margin = new Padding(4, 4, 4, 4);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.ReadOnly = false;
            this.txtMucChietKhau.Size = new Size(177, 30);
            this.txtMucChietKhau.TabIndex = 10;
            this.txtMucChietKhau.Tag = "N";
            // 
            // txtTenKH1
            // 
            this.txtTenKH1.aaFontText = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtTenKH1.aaForeColor = SystemColors.WindowText;
            this.txtTenKH1.aaForeColorLabel = Color.Black;
            this.txtTenKH1.aaLabelWidth = 90;
            this.txtTenKH1.aaMaxLength = 32767;
            this.txtTenKH1.aaMultiline = false;
            this.txtTenKH1.aaReadOnly = true;
            this.txtTenKH1.aaSelectAllFocus = true;
            this.txtTenKH1.aaTextAlign = HorizontalAlignment.Left;
            this.txtTenKH1.aaVisibleText = true;
            this.txtTenKH1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTenKH1.BackColor = Color.White;
            this.txtTenKH1.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtTenKH1.Label = "Tên KH";
            this.txtTenKH1.Location = new Point(19, 105);
            this.txtTenKH1.Margin = new Padding(4, 4, 4, 4);
            this.txtTenKH1.Name = "txtTenKH1";
            this.txtTenKH1.ReadOnly = false;
            this.txtTenKH1.Size = new Size(599, 31);
            this.txtTenKH1.TabIndex = 4;
            this.txtTenKH1.Tag = "N";
            // 
            // txtDiaChi1
            // 
            this.txtDiaChi1.aaFontText = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDiaChi1.aaForeColor = SystemColors.WindowText;
            this.txtDiaChi1.aaForeColorLabel = Color.Black;
            this.txtDiaChi1.aaLabelWidth = 90;
            this.txtDiaChi1.aaMaxLength = 32767;
            this.txtDiaChi1.aaMultiline = false;
            this.txtDiaChi1.aaReadOnly = true;
            this.txtDiaChi1.aaSelectAllFocus = true;
            this.txtDiaChi1.aaTextAlign = HorizontalAlignment.Left;
            this.txtDiaChi1.aaVisibleText = true;
            this.txtDiaChi1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDiaChi1.BackColor = Color.White;
            this.txtDiaChi1.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtDiaChi1.Label = "Địa chỉ";
            this.txtDiaChi1.Location = new Point(19, 132);
            this.txtDiaChi1.Margin = new Padding(4, 4, 4, 4);
            this.txtDiaChi1.Name = "txtDiaChi1";
            this.txtDiaChi1.ReadOnly = false;
            this.txtDiaChi1.Size = new Size(599, 31);
            this.txtDiaChi1.TabIndex = 5;
            this.txtDiaChi1.Tag = "N";
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaFontText = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtMaTheVip.aaForeColor = SystemColors.WindowText;
            this.txtMaTheVip.aaForeColorLabel = Color.Black;
            this.txtMaTheVip.aaLabelWidth = 90;
            this.txtMaTheVip.aaMaxLength = 32767;
            this.txtMaTheVip.aaMultiline = false;
            this.txtMaTheVip.aaReadOnly = true;
            this.txtMaTheVip.aaSelectAllFocus = true;
            this.txtMaTheVip.aaTextAlign = HorizontalAlignment.Left;
            this.txtMaTheVip.aaVisibleText = true;
            this.txtMaTheVip.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = Color.White;
            this.txtMaTheVip.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 163);
            this.txtMaTheVip.Label = "Mã thẻ Vip";
            this.txtMaTheVip.Location = new Point(19, 76);
            this.txtMaTheVip.Margin = new Padding(5, 5, 5, 5);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.ReadOnly = false;
            this.txtMaTheVip.Size = new Size(311, 31);
            this.txtMaTheVip.TabIndex = 2;
            this.txtMaTheVip.Tag = "";
            // 
            // Label21
            // 
            this.Label21.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Label21.BackColor = Color.White;
            this.Label21.Font = new Font("Arial", 17f, FontStyle.Bold, GraphicsUnit.Point, 163);
            this.Label21.ForeColor = Color.FromArgb(255, 128, 0);
            this.Label21.Location = new Point(3, 1);
            this.Label21.Margin = new Padding(4, 0, 4, 0);
            this.Label21.Name = "Label21";
            this.Label21.Size = new Size(639, 43);
            this.Label21.TabIndex = 14;
            this.Label21.Tag = "s";
            this.Label21.Text = "Thông tin thẻ Vip";
            this.Label21.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.ForeColor = Color.Gray;
            this.btnClose.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnClose.IconColor = Color.Gray;
            this.btnClose.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnClose.IconSize = 22;
            this.btnClose.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnClose.Kind = FontAwesome.Sharp.ButtonKind.Close;
            this.btnClose.Location = new Point(571, 2);
            this.btnClose.Margin = new Padding(4, 4, 4, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Padding = new Padding(1);
            this.btnClose.Size = new Size(50, 41);
            this.btnClose.TabIndex = 12;
            this.btnClose.TextAlign = ContentAlignment.MiddleRight;
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaForeColorLabel = Color.Black;
            this.dtpNgayPhatHanh.aaLabelWidth = 90;
            this.dtpNgayPhatHanh.aaSeSelectionRange = new SelectionRange(new DateTime(1753, 1, 1, 0, 0, 0, 0), new DateTime(1753, 1, 7, 0, 0, 0, 0));
            this.dtpNgayPhatHanh.aaValue = new DateTime(2018, 9, 9, 20, 41, 53, 639);
            this.dtpNgayPhatHanh.aaVisibleText = true;
            this.dtpNgayPhatHanh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = Color.White;
            this.dtpNgayPhatHanh.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtpNgayPhatHanh.Label = "Ngày P.Hành";
            this.dtpNgayPhatHanh.Location = new Point(19, 188);
            this.dtpNgayPhatHanh.Margin = new Padding(4, 4, 4, 4);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.ReadOnly = false;
            this.dtpNgayPhatHanh.Size = new Size(311, 32);
            this.dtpNgayPhatHanh.TabIndex = 7;
            this.dtpNgayPhatHanh.Value = new DateTime(2018, 9, 9, 20, 41, 53, 639);
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaForeColorLabel = Color.Black;
            this.dtpNgayHetHan.aaLabelWidth = 90;
            this.dtpNgayHetHan.aaSeSelectionRange = new SelectionRange(new DateTime(1753, 1, 1, 0, 0, 0, 0), new DateTime(1753, 1, 7, 0, 0, 0, 0));
            this.dtpNgayHetHan.aaValue = new DateTime(2018, 9, 9, 20, 41, 53, 639);
            this.dtpNgayHetHan.aaVisibleText = true;
            this.dtpNgayHetHan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = Color.White;
            this.dtpNgayHetHan.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new Point(336, 190);
            this.dtpNgayHetHan.Margin = new Padding(4, 4, 4, 4);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.ReadOnly = false;
            this.dtpNgayHetHan.Size = new Size(281, 32);
            this.dtpNgayHetHan.TabIndex = 8;
            this.dtpNgayHetHan.Value = new DateTime(2018, 9, 9, 20, 41, 53, 639);
            // 
            // S04F_HoaDonBanLe_TheVip
            // 
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtDiemTichLuy);
            this.Controls.Add(this.txtDienThoai1);
            this.Controls.Add(this.Label21);
            this.Controls.Add(this.chkSuDung);
            this.Controls.Add(this.txtMucChietKhau);
            this.Controls.Add(this.txtMaTheVip);
            this.Controls.Add(this.txtTenKH1);
            this.Controls.Add(this.txtDiaChi1);
            this.Controls.Add(this.dtpNgayPhatHanh);
            this.Controls.Add(this.dtpNgayHetHan);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "S04F_HoaDonBanLe_TheVip";
            this.Size = new Size(635, 267);
            this.UseCustomBackColor = true;
            this.UseCustomForeColor = true;
            this.ResumeLayout(false);
        }
    }

}
