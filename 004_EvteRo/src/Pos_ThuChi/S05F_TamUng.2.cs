/*
 * Data-entry form for an advance-payment voucher, stored as a row of S05T_ThuChiTien with LoaiCT
 * 'PTU'. The constructor picks new or read-only mode from the voucher code and installs a loader
 * for the master row in dtInfo. On save, BeforeSave validates the fields and checks the
 * closed-period lock, Save stamps fixed columns and writes dtInfo, and AfterSave runs
 * sys_GhiSo_PTU. Changing the payment method recomputes the current fund balance. FromLenhDieuXe
 * prefills the form from a vehicle dispatch row and records a link back to it.
 */
namespace EvteRo.Pos_ThuChi;

using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

[MenuForm("S05F_TamUng")]
public partial class S05F_TamUng : SydaraFormEdit{
	/// <summary>
	/// Invoked with this form at the end of NewMode, so a caller can fill fields once new-mode
	/// defaults are in place.
	/// </summary>
	public Action<S05F_TamUng> DoOnLoad;
	public S05F_TamUng() : this(""){ }

	/// <summary>
	/// An empty code opens a new voucher; any other code loads that ID1 read-only. Counter and ID1
	/// are set before InitializeComponent.
	/// </summary>
	public S05F_TamUng(string MaPhieu = ""){
		this.Entity.Counter = ModCounter.PhieuTamUng;
		this.Entity.ID1 = MaPhieu;

		this.InitializeComponent();
		this.Mode = string.IsNullOrEmpty(MaPhieu) ? Status_Form.NewMode : Status_Form.ReadOnlyMode;

		//Load thông tin master
		this.Entity.LoadInfoAction = () => {
			// The LoaiCT filter means an ID1 belonging to another voucher type yields an empty
			// table.
			this.dtInfo = Db.QueryReturnTable("select * from S05T_ThuChiTien where ID1 = @ID1 and LoaiCT = 'PTU'", "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
		};
	}

	protected override bool PreEdit() => base.PreEdit();

	/// <summary>
	/// Returns false after showing the collected messages as one warning, or when the voucher date
	/// falls in a locked period; only otherwise does the base save flow run.
	/// </summary>
	protected override bool BeforeSave(){
		var errorInfo = this.CheckDataBeforeSave();
		if (!string.IsNullOrEmpty(errorInfo)){
			Msg.Warning(errorInfo);
			return false;
		}

		//Kiểm tra ngày khoá sổ
		if (this.Entity.CheckKhoaSo())
			return false;
		return base.BeforeSave();
	}

	protected override void btnF5_Click(object sender, EventArgs e){
		//Kiểm tra ngày khoá sổ
		if (this.Entity.CheckKhoaSo())
			return;
		// The same lock check guards deletion; the form closes through the callback passed to
		// DeletePhieuChi.
		PosThuChis.DeletePhieuChi(this.strID1, this.txtID2.Text, () => base.DoClose());
	}

	protected override void AfterSave(){
		Db.FetchTable("sys_GhiSo_PTU", "@ID1", SqlDbType.NVarChar, this.Entity.ID1, "@LoaiGS", SqlDbType.NVarChar, 0);
	}

	protected override void Setupform(){
		LookupNhanVien.ComboMaster_MaNV(this.cboMaKH);
		LookupHinhThucTT.ComboMaster_HTTT(this.cboHinhThuc);
		// Cash ("TM") is preselected only for new vouchers, but both dates are reset to now in
		// every mode.
		if (Entity.IsNewMode){
			cboHinhThuc.SelectedValue = "TM";
		}
		this.dtpNgayLap.Value = DateTime.Now;
		this.dtpNgayHT.Value = DateTime.Now;
		LookupNhanVien.ComboMaster_MaNV(this.cboMaNV);
	}

	/// <summary>
	/// A null row is ignored. LyDo is written both to drInfo and to the text box.
	/// </summary>
	public void FromLenhDieuXe(DataRow drRefInfo){
		if (drRefInfo == null)
			return;
		this.txtID1Ref.Text = CoreCols.GetString("ID1", drRefInfo);
		this.txtID2Reft.Text = CoreCols.GetString("ID2", drRefInfo);
		this.txtMaXe.Text = CoreCols.GetString("SoXe", drRefInfo);
		this.txtTongTien.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
		CoreCols.SetValue("LyDo", this.Entity.drInfo, $"Tạo tạm ứng từ lệnh điều xe {CoreCols.GetString(Cols.ID2, drRefInfo)}");
		this.txtLyDo.Text = $"Tạo tạm ứng từ lệnh điều xe {CoreCols.GetString(Cols.ID2, drRefInfo)}";
		this.cboMaKH.SelectedValue = CoreCols.GetString("TaiXe", drRefInfo);


		this.Entity.IDRefs.Add(new IDRefItem{
			FromID1 = CoreCols.GetString(Cols.ID1, drRefInfo),
			FromID2 = CoreCols.GetString(Cols.ID2, drRefInfo),
			FromLoai = ModCounter.LenhDieuXe.MaCounter,
			GhiChu = ""
		});
	}

	protected override void SetEnableControl(bool IsEnable){ }

	#region Selfmethod

	/// <summary>
	/// All failures are collected into one message, while indexError keeps only the first failing
	/// field. For example, an empty payment method and an empty employee give indexError 3, which
	/// maps to case 1 and focuses cboHinhThuc. A non-positive amount sets no index, and an empty
	/// Ngày HT sets 6, which maps to case 4 and focuses nothing.
	/// </summary>
	private string CheckDataBeforeSave(){
		string returnMessage = ""; //Chuỗi trả về , nếu có thông báo lỗi thì thông báo;
		int indexError = 0; //biết lỗi ở chỗ nào;

		if (this.txtID2.IsEmpty){
			returnMessage += "Chưa nhập mã phiếu.\r\n";
			if (indexError == 0)
				indexError = 2;
		}

		var strInValidID2 = "";
		if (!txtID2.IsValidNhapMa(ref strInValidID2)){
			returnMessage += $"Mã phiếu {strInValidID2}\r\n";
			if (indexError == 0)
				indexError = 2;
		}

		if (this.cboHinhThuc.IsEmpty){
			returnMessage += "Chưa chọn ngân quỹ chi.\r\n";
			if (indexError == 0)
				indexError = 3;
		}

		if (this.cboMaKH.IsEmpty){
			returnMessage += "Chưa chọn nhân viên chi.\r\n";
			if (indexError == 0)
				indexError = 4;
		}
		if (txtTongTien.GetDouble() <= 0){
			returnMessage += "Số tiền chi phải lớn hơn 0 \r\n";
		}

		if (this.dtpNgayHT.IsEmpty){
			returnMessage += "Ngày HT không được để trống.\r\n";
			if (indexError == 0)
				indexError = 6;
		}


		switch (indexError - 2){
			case 0: this.txtID2.Focus(); break;
			case 1: this.cboHinhThuc.Focus(); break;
			case 2: this.cboMaKH.Focus(); break;
		}
		return returnMessage;
	}


	/// <summary>
	/// These columns are fixed for every save, whatever the user entered, apart from the amount.
	/// </summary>
	private void GetDataForSave(){
		this.Entity.drInfo.SetValue("LoaiPhieu", "PTU");
		this.Entity.drInfo.SetValue("LoaiCT", "PTU");
		this.Entity.drInfo.SetValue("ThuChi", "Chi");
		this.Entity.drInfo.SetValue("TongThanhToan", this.txtTongTien.NumValue);
		this.Entity.drInfo.SetValue("Huy", 0);
		this.Entity.drInfo.SetValue("MaCNBP", CurrentUser.MaCNBP);
	}


	protected override void Save(DbExecutor db){
		this.GetDataForSave();
		//Save Master
		db.UpdateTable("select * from S05T_ThuChiTien", this.dtInfo);
	}

	/// <summary>
	/// Lấy tiền ngân quỹ đầu kỳ trước. 
	/// Tra từ đây S10F_TonTien_SoQuy
	/// </summary>
	private double LayTienDK(DateTime Ngay, string HinhThuc){
		var strSQ = "select dbo.S10F_TonTien_SoQuy(@Ngay, @HinhThuc)";
		var dtSql = Db.QueryReturnTable(strSQ, "@Ngay", SqlDbType.NVarChar, Ngay.SqlValue(), "@HinhThuc", SqlDbType.NVarChar, HinhThuc);
		// With no rows the opening balance counts as 0.
		if (dtSql.Rows.Count > 0)
			return dtSql.Rows[0][0].ToDouble();
		return 0;
	}

	/// <summary>
	/// Hàm lấy tiền quỹ trong ngày
	/// </summary>
	private double LayTienQuy(string HinhThuc, DateTime Ngay){
		// Opening balance plus that single day's PSNo minus PSCo. For example, an opening balance
		// of 1,000 with PSNo 300 and PSCo 100 gives 1,200. The cash or bank ledger procedure is
		// chosen by IsTienMat.
		var dbl = LayTienDK(Ngay, HinhThuc);
		DataTable dtSql;
		if (DbFuncs.IsTienMat(HinhThuc)){
			dtSql = Db.FetchTable("S10S_SoQuyTienMat", "@TuNgay", SqlDbType.NVarChar, Ngay.SqlValue(), "@DenNgay", SqlDbType.NVarChar, Ngay.SqlValue(), "@HinhThuc", SqlDbType.NVarChar, HinhThuc, "@lang", SqlDbType.NVarChar, lg);
		} else{
			dtSql = Db.FetchTable("S10S_SoQuyTienNH", "@TuNgay", SqlDbType.NVarChar, Ngay.SqlValue(), "@DenNgay", SqlDbType.NVarChar, Ngay.SqlValue(), "@HinhThuc", SqlDbType.NVarChar, HinhThuc, "@lang", SqlDbType.NVarChar, lg);
		}
		if (dtSql.Rows.Count > 0){
			dbl += dtSql.Sum_Col("PSNo") - dtSql.Sum_Col("PSCo"); //Cộng tồn đầu kỳ với tự gia cộng
		}
		return dbl;
	}
	#endregion

	#region FormEvents
	protected override void NewMode(){
		this.txtID2.Text = this.Entity.ID2;
		this.txtID2.AllowEdit = !this.Entity.IsAutoID;
		this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
		this.cboMaNVLap.AllowEdit = false;

		var act = DoOnLoad;
		act?.Invoke(this);
	}

	protected override void ReadOnlyMode(){
		this.txtID2.AllowEdit = false;
	}

	protected override void EditMode(){
		this.txtID2.AllowEdit = false;
		this.dtpNgayLap.Focus();
		this.cboMaNVLap.Enabled = false;
	}

	private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e){
	}


	private void cboHinhThuc_aaItemChanged(object sender, EventArgs e){
		// Uses the Ngày HT date, so editing that date alone does not refresh the balance.
		this.txtTienNganQuy.Text = this.LayTienQuy((string)this.cboHinhThuc.SelectedValue, this.dtpNgayHT.Value).ToString();
	}
	#endregion
}
