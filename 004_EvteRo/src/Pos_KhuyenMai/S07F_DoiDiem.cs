/*
 * Lets a user redeem loyalty points on a VIP card for a money amount. On load, the card list is
 * filled and the default number of points to redeem comes from the system setting DiemQuyDoi, or
 * 200 when that row is absent. Picking a card reads the active card row, caches its points and
 * rates in fields, and shows the total, remaining and converted amount. F4 checks the balance,
 * writes the redemption and a voucher row in one transaction, then re-runs the selection handler
 * so the form shows the new figures.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS608_DoiDiem")]
    public class S07F_DoiDiem : SydaraForm, IFormAddTap
	{
		/// <summary>
		/// These four fields hold the selected card's values. Each selection refills them, or
		/// zeroes them when no active card matches, and F4 reads the two rates from here rather
		/// than from the text boxes.
		/// </summary>
		private double SoDiemMacDinh;
		private double DiemTichLuy;
		private double HeSoQuyDoiDiem;
		private double HeSoQuyDoiTien;
        private DateEditor dtpNgayHetHan;
		private SydaraTextBox txtTenThe_V;
		private DateEditor dtpNgayPhatHanh;
		private SydaraNumber txtTongDiemTichLuy;
		private SydaraNumber txtDiemQuyDoi;
		private SydaraNumber txtDiemConLai;
        private SydaraComboBox cboTheVip;
        private SydaraNumber txtHeSoQuyDoiTien;
        private SydaraNumber txtSoTienQuyDoi;
        private IContainer components = null;

		public S07F_DoiDiem()
		{
            this.SoDiemMacDinh = 0.0;
            this.DiemTichLuy = 0.0;
            this.HeSoQuyDoiDiem = 0.0;
            this.HeSoQuyDoiTien = 0.0;
            this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void S07F_DoiDiem_Load(object sender, EventArgs e)
		{
            this.cboTheVip.WithFetchTable(() => PosKhuyenMais.GetCodeName_TheVip(0));
            DataTable dataTable = Db.QueryReturnTable("Select * from S00T_HeThong where MaTS = 'DiemQuyDoi'");
            if (dataTable.Rows.Count > 0)
            {
                this.txtDiemQuyDoi.Text = Convert.ToString(dataTable.Rows[0]["GiaTri"]);
            }
            else
            {
                this.txtDiemQuyDoi.NumValue = 200;
            }
		}

		private void cboTheVip_aaItemSelected(object sender, EventArgs e)
		{
            // The money rate and the default redeem points fall back from the card to its card
            // type. For points, the last fallback is the system setting, so a card with neither
            // value still gets DiemQuyDoi. Only cards with SuDung = 1 match.
            string strQuery = "select a.MaThe, a.MaThe2, a.TenThe_V, a.TenThe_E, a.LoaiThe, a.TenKH, a.DiaChi, a.DienThoai, a.SinhNhat,\r\na.NgayPhatHanh, a.NgayHetHan, a.MucChietKhau, a.DoanhSoTichLuy, a.HeSoQuyDoiDiem, a.HeSoQuyDoiDiem_SoDiem, a.DiemTichLuy, \r\nisnull(a.HeSoQuyDoiTien,b.HeSoQuyDoiTien) as HeSoQuyDoiTien, a.HeSoQuyDoiTien_SoTien, a.TienTichLuy, a.DiemDaSuDung,\r\na.TienDaSuDung, a.DiemConLai, a.TienConLai, a.SoDiemMacDinh, a.SoTienMacDinh, a.SuDung, a.GhiChu, a.NgayTao,\r\na.Field1, a.Field2, a.Field3, a.Field4, a.Field5, a.DiemQuyDoiMD, ISNULL(ISNULL(a.DiemQuyDoiMD,b.DiemQuyDoiMD),\r\n(Select GiaTri from S00T_HeThong where MaTS = 'DiemQuyDoi'))  AS DiemQuyDoiMD\r\nfrom S07T_TheVip a\r\nLEFT JOIN dbo.S07T_LoaiTheVip b ON a.LoaiThe = b.MaLoaiThe\r\n where isnull(SuDung,0) = 1 and a.MaThe=@MaThe";
            DataTable dataTable = Db.FetchTable(strQuery,
                    "@MaThe", SqlDbType.NVarChar, this.cboTheVip.SelectedValue);
            if (dataTable.Rows.Count > 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                this.txtTenThe_V.Text = Convert.ToString(dataRow["TenThe_V"]);
                this.dtpNgayPhatHanh.Value = Convert.ToDateTime(dataRow["NgayPhatHanh"]);
                this.dtpNgayHetHan.Value = Convert.ToDateTime(dataRow["NgayHetHan"]);
                this.SoDiemMacDinh = Fields.ToDouble(dataRow["SoDiemMacDinh"]);
                this.DiemTichLuy = Fields.ToDouble(dataRow["DiemTichLuy"]);
                // Total points are the card's default points plus its accumulated points, e.g. 50
                // + 300 gives 350.
                this.txtTongDiemTichLuy.Text = Convert.ToString(this.SoDiemMacDinh + this.DiemTichLuy);
                this.HeSoQuyDoiDiem = Fields.ToDouble(dataRow["HeSoQuyDoiDiem"]);
                this.HeSoQuyDoiTien = Fields.ToDouble(dataRow["HeSoQuyDoiTien"]);
                this.txtDiemQuyDoi.NumValue = Fields.ToDouble(dataRow["DiemQuyDoiMD"]);
                this.txtHeSoQuyDoiTien.NumValue = Fields.ToDouble(dataRow["HeSoQuyDoiTien"]);
                // Remaining is the total minus the points to redeem, so 350 and 200 show 150. It
                // goes negative when the balance is short.
                this.txtDiemConLai.Text = Convert.ToString(Fields.ToDouble(this.txtTongDiemTichLuy.Text) - Fields.ToDouble(this.txtDiemQuyDoi.Text));
                // The amount is filled only when the total strictly exceeds the redeem points;
                // e.g. a rate of 100 and 200 points show RoundSoTien(20000).
                if (this.txtTongDiemTichLuy.NumValue > this.txtDiemQuyDoi.NumValue)
                {
                    this.txtSoTienQuyDoi.NumValue = NumUtils.RoundSoTien(this.HeSoQuyDoiTien * this.txtDiemQuyDoi.NumValue);
                }
            }
            else
            {
                // With no matching active card the previous card's values are cleared.
                this.SoDiemMacDinh = 0.0;
                this.DiemTichLuy = 0.0;
                this.HeSoQuyDoiDiem = 0.0;
                this.HeSoQuyDoiTien = 0.0;
                this.txtTenThe_V.Text = "";
                this.txtTongDiemTichLuy.NumValue = 0;
                this.txtHeSoQuyDoiTien.NumValue = 0;
                this.txtDiemConLai.NumValue = 0;
                this.txtSoTienQuyDoi.NumValue = 0;
            }
		}

		protected override void btnF4_Click(object sender, EventArgs e)
		{
            if (this.cboTheVip.IsEmpty)
            {
                return;
            }
            // An equal balance passes this check, so 200 points can be redeemed from a card
            // holding exactly 200.
            if (this.txtTongDiemTichLuy.NumValue < this.txtDiemQuyDoi.NumValue)
            {
                Msg.Warning("Bạn không đủ điểm để quy đổi.");
                return;
            }
            double tongTien = Fields.ToDouble(this.txtTongDiemTichLuy.Text);    
            // One string serves as ID1 and ID2 of the voucher and as the redemption record's id.
            // For example, card V01 gives "DoiDiemV01-" followed by twelve digits of the current
            // time down to the second.
            string strId1Id2 = "DoiDiem" + this.cboTheVip.SelectedValue + "-" + DateTime.Now.ToString("yyMMddHHmmss");
            // The money rate is used when positive, otherwise the points rate. For example, 200
            // points at 50 give 10000, and unlike the displayed amount this value is not rounded.
            double soTien = this.HeSoQuyDoiTien > 0 ? this.txtDiemQuyDoi.NumValue * this.HeSoQuyDoiTien : this.txtDiemQuyDoi.NumValue * this.HeSoQuyDoiDiem;
            string strDateTime = DateUtils.SqlValue(DateTime.Now);
            // Amounts are formatted with the invariant culture, so the SQL literal always uses a
            // dot as the decimal separator whatever the machine's locale.
            string strQuery = "Insert into S04T_PhieuTraHangKH_INFO(ID1,ID2,NgayLap,NgayHT,MaKH,TienThue,CK,TienCK,TienHang,TongTien,Huy,MaTheVip,KhoaSo) \n                        Values(@ID,@ID,'" + strDateTime + "','" + strDateTime + "','KhachLe',0,0,0," + soTien.ToString(CultureInfo.InvariantCulture) + "," + soTien.ToString(CultureInfo.InvariantCulture) + ",0,@MaTheVip,0)";
            // The card is lowered and the redemption logged with the voucher, as the POS's own redemption does.
            Db.ExecTran(db =>
            {
                // Both writes run inside the ExecTran callback on the same db, with the redemption
                // record written before the voucher insert.
                BanHang.BanLeV2.BanLeV2DoiDiem.GhiDoiDiem(db, strId1Id2, strId1Id2, "DoiDiem", this.cboTheVip.SelectedValue, this.txtDiemQuyDoi.NumValue, soTien, DateTime.Now);
                db.ExecNonQuery(strQuery,
                    "@ID", SqlDbType.NVarChar, strId1Id2,
                    "@MaTheVip", SqlDbType.NVarChar, this.cboTheVip.SelectedValue);
            });
            Msg.Info("Đổi điểm thành công.");
            // Re-reading the card shows its balance after the redemption.
            cboTheVip_aaItemSelected(null, null);
		}

		/// <summary>
		/// Where AllowEdit is set twice on a control, the later true assignment is the one in
		/// effect. Each SetChildIndex(…, 0) moves a control to the front, so cboTheVip, moved last,
		/// ends on top. The combo's aaItemChanged and the form's Load are wired to their handlers
		/// here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.dtpNgayHetHan = new PrineVo.DateEditor();
            this.txtTenThe_V = new PrineVo.SydaraTextBox();
            this.dtpNgayPhatHanh = new PrineVo.DateEditor();
            this.txtTongDiemTichLuy = new PrineVo.SydaraNumber();
            this.txtDiemQuyDoi = new PrineVo.SydaraNumber();
            this.txtDiemConLai = new PrineVo.SydaraNumber();
            this.cboTheVip = new PrineVo.SydaraComboBox();
            this.txtHeSoQuyDoiTien = new PrineVo.SydaraNumber();
            this.txtSoTienQuyDoi = new PrineVo.SydaraNumber();
            this.SuspendLayout();
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaLabelWidth = 120;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.AllowEdit = false;
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(262, 123);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.AllowEdit = true;
            this.dtpNgayHetHan.Size = new System.Drawing.Size(286, 24);
            this.dtpNgayHetHan.TabIndex = 74;
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTenThe_V
            // 
            this.txtTenThe_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenThe_V.aaLabelWidth = 120;
            this.txtTenThe_V.AllowEdit = true;
            this.txtTenThe_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenThe_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenThe_V.BackColor = System.Drawing.Color.White;
            this.txtTenThe_V.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenThe_V.Label = "Tên thẻ";
            this.txtTenThe_V.Location = new System.Drawing.Point(23, 95);
            this.txtTenThe_V.Name = "txtTenThe_V";
            this.txtTenThe_V.Size = new System.Drawing.Size(525, 25);
            this.txtTenThe_V.TabIndex = 72;
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaLabelWidth = 120;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.AllowEdit = false;
            this.dtpNgayPhatHanh.Label = "Ngày phát hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(23, 123);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.AllowEdit = true;
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(237, 24);
            this.dtpNgayPhatHanh.TabIndex = 73;
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtTongDiemTichLuy
            // 
            this.txtTongDiemTichLuy.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTongDiemTichLuy.aaLabelWidth = 120;
            this.txtTongDiemTichLuy.AllowEdit = false;
            this.txtTongDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongDiemTichLuy.BackColor = System.Drawing.Color.White;
            this.txtTongDiemTichLuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongDiemTichLuy.Label = "Tổng điểm tích lũy";
            this.txtTongDiemTichLuy.Location = new System.Drawing.Point(23, 151);
            this.txtTongDiemTichLuy.Name = "txtTongDiemTichLuy";
            this.txtTongDiemTichLuy.Size = new System.Drawing.Size(237, 24);
            this.txtTongDiemTichLuy.TabIndex = 75;
            // 
            // txtDiemQuyDoi
            // 
            this.txtDiemQuyDoi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemQuyDoi.aaLabelWidth = 120;
            this.txtDiemQuyDoi.AllowEdit = false;
            this.txtDiemQuyDoi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemQuyDoi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemQuyDoi.BackColor = System.Drawing.Color.White;
            this.txtDiemQuyDoi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiemQuyDoi.Label = "Điểm quy đổi";
            this.txtDiemQuyDoi.Location = new System.Drawing.Point(23, 179);
            this.txtDiemQuyDoi.Name = "txtDiemQuyDoi";
            this.txtDiemQuyDoi.Size = new System.Drawing.Size(237, 24);
            this.txtDiemQuyDoi.TabIndex = 76;
            // 
            // txtDiemConLai
            // 
            this.txtDiemConLai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDiemConLai.aaLabelWidth = 120;
            this.txtDiemConLai.AllowEdit = false;
            this.txtDiemConLai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtDiemConLai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiemConLai.BackColor = System.Drawing.Color.White;
            this.txtDiemConLai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiemConLai.Label = "Điểm còn lại";
            this.txtDiemConLai.Location = new System.Drawing.Point(23, 207);
            this.txtDiemConLai.Name = "txtDiemConLai";
            this.txtDiemConLai.Size = new System.Drawing.Size(237, 24);
            this.txtDiemConLai.TabIndex = 77;
            // 
            // cboTheVip
            // 
            this.cboTheVip.aaCodeWidth = 100;
            this.cboTheVip.aaLabel = "Thẻ Vip";
            this.cboTheVip.aaLabelWidth = 120;
            this.cboTheVip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTheVip.DisableEdit = false;
            this.cboTheVip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTheVip.Label = "Thẻ Vip";
            this.cboTheVip.Location = new System.Drawing.Point(22, 66);
            this.cboTheVip.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTheVip.Name = "cboTheVip";
            this.cboTheVip.Size = new System.Drawing.Size(526, 25);
            this.cboTheVip.TabIndex = 169;
            this.cboTheVip.Tag = "N";
            this.cboTheVip.aaItemChanged += new System.EventHandler(this.cboTheVip_aaItemSelected);
            // 
            // txtHeSoQuyDoiTien
            // 
            this.txtHeSoQuyDoiTien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHeSoQuyDoiTien.aaLabelWidth = 120;
            this.txtHeSoQuyDoiTien.AllowEdit = false;
            this.txtHeSoQuyDoiTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtHeSoQuyDoiTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHeSoQuyDoiTien.BackColor = System.Drawing.Color.White;
            this.txtHeSoQuyDoiTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHeSoQuyDoiTien.Label = "Hệ số quy đổi điểm";
            this.txtHeSoQuyDoiTien.Location = new System.Drawing.Point(266, 179);
            this.txtHeSoQuyDoiTien.Name = "txtHeSoQuyDoiTien";
            this.txtHeSoQuyDoiTien.AllowEdit = true;
            this.txtHeSoQuyDoiTien.Size = new System.Drawing.Size(282, 24);
            this.txtHeSoQuyDoiTien.TabIndex = 76;
            this.txtHeSoQuyDoiTien.Tag = "N";
            // 
            // txtSoTienQuyDoi
            // 
            this.txtSoTienQuyDoi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoTienQuyDoi.aaLabelWidth = 120;
            this.txtSoTienQuyDoi.AllowEdit = false;
            this.txtSoTienQuyDoi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoTienQuyDoi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoTienQuyDoi.BackColor = System.Drawing.Color.White;
            this.txtSoTienQuyDoi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoTienQuyDoi.Label = "Số tiền quy đổi ra";
            this.txtSoTienQuyDoi.Location = new System.Drawing.Point(266, 209);
            this.txtSoTienQuyDoi.Name = "txtSoTienQuyDoi";
            this.txtSoTienQuyDoi.AllowEdit = true;
            this.txtSoTienQuyDoi.Size = new System.Drawing.Size(282, 24);
            this.txtSoTienQuyDoi.TabIndex = 76;
            this.txtSoTienQuyDoi.Tag = "N";
            // 
            // S07F_DoiDiem
            // 
            this.ClientSize = new System.Drawing.Size(570, 305);
            this.Controls.Add(this.cboTheVip);
            this.Controls.Add(this.txtDiemConLai);
            this.Controls.Add(this.txtSoTienQuyDoi);
            this.Controls.Add(this.txtHeSoQuyDoiTien);
            this.Controls.Add(this.txtDiemQuyDoi);
            this.Controls.Add(this.txtTongDiemTichLuy);
            this.Controls.Add(this.txtTenThe_V);
            this.Controls.Add(this.dtpNgayHetHan);
            this.Controls.Add(this.dtpNgayPhatHanh);
            this.MaximizeBox = false;
            this.Name = "S07F_DoiDiem";
            this.Text = "ĐỔI ĐIỂM";
            this.Load += new System.EventHandler(this.S07F_DoiDiem_Load);
            this.Controls.SetChildIndex(this.dtpNgayPhatHanh, 0);
            this.Controls.SetChildIndex(this.dtpNgayHetHan, 0);
            this.Controls.SetChildIndex(this.txtTenThe_V, 0);
            this.Controls.SetChildIndex(this.txtTongDiemTichLuy, 0);
            this.Controls.SetChildIndex(this.txtDiemQuyDoi, 0);
            this.Controls.SetChildIndex(this.txtHeSoQuyDoiTien, 0);
            this.Controls.SetChildIndex(this.txtSoTienQuyDoi, 0);
            this.Controls.SetChildIndex(this.txtDiemConLai, 0);
            this.Controls.SetChildIndex(this.cboTheVip, 0);
            this.ResumeLayout(false);

        }
	}
}
