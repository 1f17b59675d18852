/*
 * Edits one product catalogue record. LoadInfo reads the product row together with its default
 * wholesale, retail and purchase prices and price-list codes. The mode overrides then fill the
 * controls and up to three child grids: alternate units (gDVT), colour/size variants (g) and kit
 * components (gMaBo). Each grid appears only when its store setting is on. Before saving,
 * BeforeSave defaults the catch-weight unit and validates the input. Save, on one DbExecutor,
 * fetches an auto code and stamps it on every child row, writes the product table and then each
 * child table, makes sure a base-unit row exists, pushes the prices to a stored procedure and
 * queues a sync.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using EvteRo.Lookup.Handlers;
using WelteRex;
using PrineVo;
using PrineVo.Controls.Attachment;
using PrineVo.Sync;
using static PrineVo.Views;
using EvteRo.Properties;
using C1.Win.C1FlexGrid;
using MetroFramework;
using MetroFramework.Controls;

namespace EvteRo.Pos_DanhMuc;

/// <summary>
/// Opens with no code for a new product or with a code for an existing one; the entity counter
/// supplies automatic codes during Save.
/// </summary>
[MenuForm("lblS001_HangHoa")]
public class S00F_HangHoa : SydaraFormEdit, IFormAddTap
{
	/// <summary>
	/// Holds designer components; Dispose releases it with the form.
	/// </summary>
	private IContainer components;

	private MetroTabControl tabMain;

	private MetroTabPage pageInfo;

	private MetroTabPage pageDVT;

	private MetroPanel pnLeft;

	private MetroTabPage pageMauSize;

	private MetroTabPage pageMaBo;

	private PictureBox picItemImage;

	private Toggle chkSuDung;

	private Label lblTheoDoiTonKhotxt;

	private Label lblCoSuDungtxt;

	private Toggle chkTinhTonKho;

	private GroupBox groupLoaiHangHoa;

	private AdaCheckBox chkIsVatTu;

	private AdaCheckBox chkIsNVL;

	private SydaraTextBox txtMaHang;

	private SydaraTextBox txtMoTa;

	private SydaraNumber txtSLTonToiThieu;

	private SydaraTextBox txtMaHang2;

	private SydaraNumber txtSLTonToiDa;

	private SydaraTextBox txtTenHang_V;

	private SydaraComboBox cboNhomHang;

	private SydaraComboBox cboDVT;

	private SydaraNumber txtGiaBanLe;

	private Label lblHelpDVT;

	/// <summary>
	/// Conversion-unit grid; it holds only non-base units, because Save manages the base-unit row
	/// itself.
	/// </summary>
	private AdaGrid gDVT;

	/// <summary>
	/// Colour/size variant grid; its GridName is the one the base form asks for through
	/// OnGetGridName.
	/// </summary>
	private AdaGrid g;

	private Label lblHelpMaBo;

	private Toggle chkMaBo;

	/// <summary>
	/// Drop-down editor for the component code column of gMaBo; it is wired up only when kit
	/// tracking is on.
	/// </summary>
	private SydaraComboBox cboGridMaBo;

	/// <summary>
	/// Kit component grid; each row points back to this product through MaHangCha.
	/// </summary>
	private AdaGrid gMaBo;

	private DateEditor dtpNgayTao;

	private SydaraComboBox cboCachTinhGiaVon;

	private Label label1;

	private Label lblLaMaBo;

	private Label lblSales;

	private Toggle chkSales;

	private Label lblPurchase;

	private Toggle chkPurchase;

	private Label lblQLLotDate;

	private Toggle chkIsAutoLot;

	/// <summary>
	/// Drop-down editor for the unit column of gDVT; gDVT_StartEdit refills its list on every edit.
	/// </summary>
	private SydaraComboBox cboGridMaDVT;

	private AdaCheckBox chkIsMaVo;

	private Label lblQLVoBia;

	private Toggle chkCheckMaVo;

	private Label lblQLViTriKho;

	private Toggle chkCheckViTriKho;

	private SydaraComboBox cboWarehouseID;

	private AdaCheckBox chkIsTP;

	private AdaCheckBox chkIsDV;

	private SydaraNumber txtGiaMua;

	private SydaraNumber txtGiaBanSi;

	public Panel pnMore;

	public MetroLink btnDeleteRow;

	public MetroLink btnMauSize;

	private SydaraTextBox txtNguoiTao;

	private MetroGroupBox grpBoSung;

	private SydaraComboBox cboMoHinhGiaBan;

	private SydaraNumber txtHSQDCW;

	private SydaraComboBox cboCongThuc;

	private SydaraComboBox cboMoHinhGiaMua;

	private SydaraComboBox cboMaNCC;

	private SydaraComboBox cboMaDVTCW;

	private SydaraTextBox txtText1;

	private SydaraNumber txtSoNgayBH;

	private SydaraNumber txtChieuDay;

	private SydaraNumber txtChieuRong;

	private SydaraTextBox txtQuiCach;

	private SydaraNumber txtChieuDai;

	private SydaraTextBox txtNamSX;

	private SydaraTextBox txtMauSac;

	private SydaraTextBox txtLabel;

	private SydaraNumber txtTrongLuong;

	private SydaraTextBox txtOrigin;

	private SydaraNumber txtKichThuoc;

	private SydaraTextBox txtModel;

	private MetroGroupBox grpChung;

	private SydaraComboBox cboViTriKho;

	public S00F_HangHoa()
		: this("")
	{
	}

	/// <summary>
	/// An empty or null code opens the form in Create mode; any other code opens it in View mode.
	/// LoadInfo is registered so the entity can reload the product row on demand.
	/// </summary>
	public S00F_HangHoa(string MaHang = "")
	{
		// The field is reset before InitializeComponent creates the real container.
		components = null;
		base.Entity.Counter = ModCounter.HangHoa;
		base.Entity.EntityType = EntityTableType.HangHoa;
		InitializeComponent();
		base.Entity.ID1 = MaHang;
		base.Mode = (string.IsNullOrEmpty(MaHang) ? Status_Form.Create : Status_Form.View);
		base.Entity.LoadInfoAction = LoadInfo;
	}

	/// <summary>
	/// Gives the base form the grid name of the variant grid g.
	/// </summary>
	protected override string OnGetGridName()
	{
		return g.Options.GridName;
	}

	/// <summary>
	/// The three feature flags below are read from the store settings on every access, so each
	/// check follows the current settings.
	/// </summary>
	private bool QlDonViTinhQuyDoi => PosThietLap.DMQuanLyMultiDVT;

	private bool QlMaBo => PosThietLap.DMQuanLyMaBo;

	/// <summary>
	/// True when either colour or size is tracked; both kinds of variant share the one grid g.
	/// </summary>
	private bool QlMauSize => PosThietLap.IsQLColorItem || PosThietLap.IsQLSizeItem;

	/// <summary>
	/// Only the unit-name column gets the custom editor. Its list is every unit except the base
	/// unit now in cboDVT, so a conversion unit cannot repeat the base one. For example, with base
	/// unit CAI the list offers HOP and THUNG but not CAI. Picking a unit writes its code to MaDVT,
	/// shows its name and clears the base, sale and purchase flags of that row.
	/// </summary>
	private void gDVT_StartEdit(object sender, RowColEventArgs e)
	{
		string colName = gDVT.Cols[e.Col].Name;
		if (CoreCols.Is("TenDVT", colName))
		{
			DataTable dvtTable = LookupDVT.LoadTable();
			dvtTable.DefaultView.RowFilter = "Code <> '" + cboDVT.SelectedValue + "'";
			cboGridMaDVT.DataSource = dvtTable.DefaultView.ToTable();
			cboGridMaDVT.OnSelectedItem = delegate(DataRow dr)
			{
				CoreCols.SetValue("MaDVT", gDVT, CoreCols.GetString("Code", dr));
				gDVT.EditorText = CoreCols.GetString("Name", dr);
				CoreCols.SetValue("CoBan", gDVT, false);
				CoreCols.SetValue("Ban", gDVT, false);
				CoreCols.SetValue("Mua", gDVT, false);
			};
			gDVT.Editor = cboGridMaDVT;
		}
	}

	/// <summary>
	/// If no catch-weight unit is chosen, it falls back to the base unit with a factor of 1 before
	/// validation runs. Any validation message is shown and stops the save by returning false.
	/// </summary>
	protected override bool BeforeSave()
	{
		if (StringUtils.IsNullOrEmpty(cboMaDVTCW.SelectedValue))
		{
			cboMaDVTCW.SelectedValue = cboDVT.SelectedValue;
			txtHSQDCW.NumValue = 1.0;
		}
		string message = CheckDataBeforeSave();
		if (!string.IsNullOrEmpty(message))
		{
			Msg.Warning(message);
			return false;
		}
		return base.BeforeSave();
	}

	/// <summary>
	/// Outside view mode, the F2, F3 and F5 buttons stay disabled while the record is being edited.
	/// </summary>
	protected override void ApplyControls()
	{
		base.ApplyControls();
		if (!base.Entity.IsViewMode)
		{
			btnF3.Enabled = false;
			btnF2.Enabled = false;
			btnF5.Enabled = false;
		}
	}

	/// <summary>
	/// Deletes only after the user answers Yes. After the delete it reloads the caller's list for
	/// this code and closes the form.
	/// </summary>
	protected override void btnF5_Click(object sender, EventArgs e)
	{
		if (Msg.ConfirmDelete(txtMaHang.Text) != DialogResult.Yes)
		{
		}
		else
		{
			DanhMucs.HangHoaDelete(txtMaHang.Text);
			Msg.DeleteOk();
			OnReload(reload: true, improve: false, txtMaHang.Text);
			Close();
		}
	}

	/// <summary>
	/// Hides features first so the lookups below are bound only to controls that stay relevant. The
	/// costing method defaults to FIFO when FIFO is configured; otherwise it is DD when lots and
	/// dates are tracked and TB when they are not.
	/// </summary>
	protected override void Setupform()
	{
		AnCTRTheoNghiepVu();
		cboNhomHang.LookupKey = typeof(LookupNhomHang);
		cboCachTinhGiaVon.WithFetchTable(() => Db.QueryReturnTable("exec SYS_GetCodeName_PPTinhGiaVon @Language", "@Language", SqlDbType.NVarChar, CurrentUser.Language));
		cboWarehouseID.Visible = !ThamSoHeThong.PQDataKho;
		cboCongThuc.LookupKey = typeof(LookupCongThuc);
		cboCongThuc.aaAllowNull = true;
		cboWarehouseID.aaAllowNull = true;
		cboWarehouseID.LookupKey = typeof(LookupKho);
		cboDVT.LookupKey = typeof(LookupDVT);
		cboMaDVTCW.LookupKey = typeof(LookupDVT);
		cboViTriKho.LookupKey = typeof(LookupGridViTriKho);
		dtpNgayTao.Value = DateTime.Now;
		if (PosThietLap.TinhGiaVonFiFo)
		{
			cboCachTinhGiaVon.SelectedValue = "FIFO";
		}
		else
		{
			cboCachTinhGiaVon.SelectedValue = (PosThietLap.IsQLLotDate ? "DD" : "TB");
		}
		cboMoHinhGiaMua.aaInsertRowNull = true;
		cboMoHinhGiaMua.LookupKey = typeof(LookupMoHinhGia);
		cboMoHinhGiaBan.aaInsertRowNull = true;
		cboMoHinhGiaBan.LookupKey = typeof(LookupMoHinhGia);
		cboMaNCC.LookupKey = typeof(LookupDoiTuong);
		if (QlMaBo)
		{
			cboGridMaBo.WithComboKey("cboGridMaBo");
			cboGridMaBo.LookupKey = typeof(LookupHangHoaKhongMaBo);
			cboGridMaBo.OnSelectedItem = sfMaBo_aaItemSelected;
		}
		if (QlMauSize)
		{
			g.RegisterComboEditor("MauSac", "LookupMau");
			g.RegisterComboEditor("Size", "LookupSize");
		}
		chkIsAutoLot.Checked = PosThietLap.IsQLLotDate;
	}

	/// <summary>
	/// Drops the unit, variant and kit tab pages when their features are off, and hides the other
	/// setting-driven controls.
	/// </summary>
	private void AnCTRTheoNghiepVu()
	{
		bool qlMauSize = QlMauSize;
		if (!qlMauSize)
		{
			tabMain.TabPages.Remove(pageMauSize);
		}
		g.Visible = qlMauSize;
		pnMore.Visible = qlMauSize;
		bool qlMaBo = QlMaBo;
		if (!qlMaBo)
		{
			tabMain.TabPages.Remove(pageMaBo);
		}
		lblLaMaBo.Visible = qlMaBo;
		chkMaBo.Visible = qlMaBo;
		gMaBo.Visible = qlMaBo;
		bool qlDonViTinhQuyDoi = QlDonViTinhQuyDoi;
		if (!qlDonViTinhQuyDoi)
		{
			tabMain.TabPages.Remove(pageDVT);
		}
		gDVT.Visible = qlDonViTinhQuyDoi;
		chkCheckViTriKho.Visible = PosThietLap.QLViTriKho;
		lblQLViTriKho.Visible = chkCheckViTriKho.Visible;
		lblQLVoBia.Visible = PosThietLap.IsQLVoBia;
		chkIsMaVo.Visible = lblQLVoBia.Visible;
		chkCheckMaVo.Visible = lblQLVoBia.Visible;
		lblQLLotDate.Visible = PosThietLap.IsQLLotDate;
		chkIsAutoLot.Visible = lblQLLotDate.Visible;
		groupLoaiHangHoa.Visible = PosThietLap.IsQLSanXuat;
		chkIsNVL.Visible = groupLoaiHangHoa.Visible;
		chkIsTP.Visible = groupLoaiHangHoa.Visible;
		chkPurchase.Visible = groupLoaiHangHoa.Visible;
		chkSales.Visible = groupLoaiHangHoa.Visible;
		lblPurchase.Visible = groupLoaiHangHoa.Visible;
		lblSales.Visible = groupLoaiHangHoa.Visible;
		txtSLTonToiDa.Visible = PosThietLap.QLTonToiThieuToiDa;
		txtSLTonToiThieu.Visible = PosThietLap.QLTonToiThieuToiDa;
		cboMaDVTCW.Visible = PosThietLap.IsQLCatchWeight;
		cboMoHinhGiaMua.Visible = PosThietLap.IsQLCatchWeight;
		cboMoHinhGiaBan.Visible = PosThietLap.IsQLCatchWeight;
		txtHSQDCW.Visible = PosThietLap.IsQLCatchWeight;
		cboCongThuc.Visible = PosThietLap.IsQLM2;
		cboCachTinhGiaVon.Visible = PosThietLap.IV_MultilPPGiaVon;
		txtGiaBanLe.Visible = PosThietLap.QuanLyBanLe;
	}

	/// <summary>
	/// Loads the variant rows through a stored procedure, keyed by the current product code strID1.
	/// </summary>
	private DataTable GetTableMauSize()
	{
		return Db.QueryReturnTable("exec S00_LayChiTietHangHoa @MaHang", "@MaHang", SqlDbType.NVarChar, base.strID1);
	}

	/// <summary>
	/// Loads the kit components whose parent is this product. Each gets the component's name and
	/// its secondary code as BarCode, which becomes an empty string when the code is null.
	/// </summary>
	private DataTable GetTableMaBo()
	{
		return Db.QueryReturnTable("select a.*, b.TenHang_V as TenHang,BarCode = isnull(b.MaHang2,'')\r\nfrom [dbo].[S00T_HangHoa_MaBo] a left outer join S00T_HangHoa b on a.MaHang=b.MaHang\r\nwhere a.MaHangCha=@MaHang", "@MaHang", SqlDbType.NVarChar, base.strID1);
	}

	/// <summary>
	/// Loads only the non-base units (CoBan null or 0) in ID order; the base-unit row never shows
	/// in gDVT.
	/// </summary>
	private DataTable GetTableDVTQuyDoi()
	{
		return Db.QueryReturnTable("SELECT d.*,dvt.TenDVT FROM S00T_HangHoa_DVT d\r\nLEFT OUTER JOIN S00T_DonViTinh dvt ON d.MaDVT=dvt.MaDVT\r\nWHERE d.MaHang=@MaHang and isnull(d.CoBan,0) = 0 ORDER BY d.ID", "@MaHang", SqlDbType.NVarChar, base.strID1);
	}

	/// <summary>
	/// Splits the stored price model into its purchase and sale parts. The product-type check boxes
	/// are set only when the loaded table has a LoaiHH column.
	/// </summary>
	private void SetDataControl()
	{
		cboMoHinhGiaMua.SelectedValue = PosMoHinhGia.FromRow(base.Entity.drInfo);
		cboMoHinhGiaBan.SelectedValue = PosMoHinhGia.FromRow(base.Entity.drInfo, isMua: false);
		if (base.dtInfo.Columns.Contains("LoaiHH"))
		{
			int loaiHH = Fields.ToInt(base.Entity.drInfo["LoaiHH"]);
			chkIsVatTu.Checked = PosLoaiHangHoa.IsVatTu(loaiHH);
			chkIsNVL.Checked = PosLoaiHangHoa.IsNVL(loaiHH);
			chkIsMaVo.Checked = PosLoaiHangHoa.IsMaVo(loaiHH);
		}
	}

	/// <summary>
	/// Always switches back to the first tab. In the unit grid, a row whose unit KTDVTDaSuDung
	/// reports as already used stays read-only even when editing is enabled. The loop starts at 1
	/// because row 0 is the fixed header row.
	/// </summary>
	protected override void SetEnableControl(bool IsEnable)
	{
		tabMain.SelectedTab = pageInfo;
		if (QlDonViTinhQuyDoi)
		{
			gDVT.AllowEditing = IsEnable;
			gDVT.AllowDelete = IsEnable;
			gDVT.AllowAddNew = IsEnable;
			int lastRow = gDVT.Rows.Count - 1;
			int i = 1;
			while (i <= lastRow)
			{
				if (gDVT[i, "MaDVT"] != null && gDVT[i, "MaDVT"].ToString().Length > 0 && KTDVTDaSuDung(txtMaHang.Text, Convert.ToString(gDVT[i, "MaDVT"])))
				{
					gDVT.Rows[i].AllowEditing = false;
				}
				i++;
			}
		}
		if (QlMaBo)
		{
			gMaBo.AllowEditing = IsEnable;
			gMaBo.AllowDelete = IsEnable;
			gMaBo.AllowAddNew = IsEnable;
		}
		if (QlMauSize)
		{
			g.AllowEditing = IsEnable;
			g.AllowDelete = IsEnable;
			g.AllowAddNew = IsEnable;
		}
		cboDVT.Enabled = IsEnable;
		txtMaHang2.AllowEdit = IsEnable;
		// The stock-ledger lookup runs through Utils.Run, and the lock is applied with Invoke on
		// each control. When the ledger already has rows for this product, the base unit and
		// secondary code become read-only even though they were enabled just above.
		Utils.Run(delegate
		{
			if (Db.QueryReturnTable("select TOP 1 MaHang from dbo.S10T_SoHangHoa WITH (NOLOCK)  WHERE MaHang =@MaHang", "@MaHang", SqlDbType.NVarChar, base.strID1).Rows.Count > 0)
			{
				cboDVT.Invoke(new MethodInvoker(delegate
				{
					cboDVT.AllowEdit = false;
				}));
				txtMaHang2.Invoke(new MethodInvoker(delegate
				{
					txtMaHang2.AllowEdit = false;
				}));
			}
		});
		txtNguoiTao.AllowEdit = false;
		dtpNgayTao.AllowEdit = true;
		cboWarehouseID.AllowEdit = true;
		// A new image can be picked only in edit mode; the cursor shows whether clicking will
		// work.
		picItemImage.Enabled = base.Entity.IsEditMode;
		picItemImage.Cursor = (picItemImage.Enabled ? Cursors.Hand : Cursors.No);
	}

	/// <summary>
	/// Collects every problem into one message, and an empty result means the data is valid. The
	/// control of the last failing check keeps focus. It also trims the product code and stamps it
	/// onto each unit row. The duplicate-unit and base-unit checks assign their message instead of
	/// appending it, so they replace any earlier text.
	/// </summary>
	private string CheckDataBeforeSave()
	{
		string message = string.Empty;
		if (txtMaHang.IsEmpty)
		{
			message = "Chưa nhập mã hàng hoá.\r\n";
			txtMaHang.Focus();
		}
		txtMaHang.Text = txtMaHang.Text.Trim();
		string fieldName = string.Empty;
		if (!txtMaHang.IsValidNhapMa(ref fieldName))
		{
			message = message + "Mã hàng " + fieldName + "\r\n";
			txtMaHang.Focus();
		}
		if (txtTenHang_V.IsEmpty)
		{
			message += "Chưa nhập tên hàng hoá.\r\n";
			txtTenHang_V.Focus();
		}
		if (cboDVT.IsEmpty)
		{
			message += "Chưa nhập đơn vị tính.\r\n";
			cboDVT.Focus();
		}
		if (cboNhomHang.IsEmpty)
		{
			message += "Chưa nhập nhóm hàng.\r\n";
			cboNhomHang.Focus();
		}
		if (QlDonViTinhQuyDoi)
		{
			// A unit code that matches more than one row is reported once. For example, rows CAI,
			// HOP, HOP give two matches for HOP, which stops the loop with that unit's name.
			DataTable table = gDVT.Table;
			string value = txtMaHang.Text;
			foreach (DataRow item in table.Rows)
			{
				if (!DataUtil.CanAccess(item))
				{
					continue;
				}
				string maDVT = CoreCols.GetString("MaDVT", item);
				DataRow[] trungDVT = table.Select("MaDVT = '" + maDVT + "'");
				item["MaHang"] = value;
				if (!string.IsNullOrEmpty(maDVT) && trungDVT.Length > 1)
				{
					string tenDVT = CoreCols.GetString("TenDVT", trungDVT[0]);
					if (!string.IsNullOrEmpty(tenDVT))
					{
						message = "Đơn vị tính [" + tenDVT + "] không được trùng nhau.\r\n";
						break;
					}
				}
			}
			// A conversion row that repeats the base unit from cboDVT is rejected.
			if (!cboDVT.IsEmpty)
			{
				DataRow[] trungCoBan = table.Select("MaDVT = '" + cboDVT.SelectedValue + "'");
				if (trungCoBan.Length != 0)
				{
					string rowText = Fields.ToRowText(trungCoBan[0], "TenDVT");
					if (!string.IsNullOrEmpty(rowText))
					{
						message = "Đơn vị tính [" + rowText + "] không được trùng đơn vị cơ bản.\r\n";
					}
				}
			}
			// Every accessible unit row needs a conversion factor that is neither null nor 0.
			foreach (DataRow row in table.Rows)
			{
				if (DataUtil.CanAccess(row) && (row["HeSoQD"] == DBNull.Value || Fields.ToDouble(row["HeSoQD"]) == 0.0))
				{
					message += "Vui lòng nhập hệ số quy đổi cho đơn vị tính.\r\n";
					break;
				}
			}
		}
		// The kit flag and the component list must agree: a kit needs at least one component row,
		// and a non-kit must have none.
		if (QlMaBo)
		{
			if (chkMaBo.Checked && !(gMaBo.Table.Select().Length > 0))
			{
				message += "Mã hàng là mã bộ, vui lòng nhập danh sách mã con.\r\n";
			}
			else if (!chkMaBo.Checked && gMaBo.Table.Select().Length > 0)
			{
				message += "Mã hàng không phải mã bộ, vui lòng xóa danh sách mã con.\r\n";
			}
		}
		return message;
	}

	/// <summary>
	/// Takes the next code from the counter within the caller's transaction. A non-empty code marks
	/// the record as auto-numbered. Only a new auto-numbered record takes that code into ID1, ID2
	/// and the MaHang column.
	/// </summary>
	protected override Action<DbExecutor> FetchIdAction => delegate(DbExecutor db)
	{
		string newId = base.Entity.Counter.GetAndIncreID2(db);
		base.Entity.IsAutoID = !string.IsNullOrEmpty(newId);
		if (base.Entity.IsNewMode && base.Entity.IsAutoID)
		{
			base.Entity.ID1 = newId;
			base.Entity.ID2 = newId;
			base.Entity.drInfo["MaHang"] = newId;
		}
	};

	/// <summary>
	/// Called with the DbExecutor of the save. The order matters: the code is fixed first, then
	/// child rows are stamped, then the product row is written before its child tables.
	/// </summary>
	protected override void Save(DbExecutor db)
	{
		UIForms.GetDataFromControl(this, base.Entity.drInfo);
		base.Entity.drInfo["MoHinhGia"] = PosMoHinhGia.ToRow(cboMoHinhGiaMua.SelectedValue, cboMoHinhGiaBan.SelectedValue);
		// Runs before the child rows are stamped, so they receive the auto code and not a blank
		// text box value.
		FetchIdAction(db);
		// Child rows are stamped with the auto code fetched above for a new product, otherwise
		// with the trimmed text box value.
		string maHang = (base.Entity.IsNewMode && base.Entity.IsAutoID) ? base.Entity.ID1 : txtMaHang.Text.Trim();
		base.strID1 = maHang;
		string selectedValue = cboDVT.SelectedValue;
		if (QlMauSize)
		{
			g.aaDeleteRowNull();
			foreach (DataRow row in g.Table.Rows)
			{
				if (DataUtil.CanAccess(row))
				{
					row["MaHang"] = maHang;
					// The variant key joins code, colour and size with '|'. For example, SP01, RED
					// and M give SP01|RED|M, whichever of colour or size is tracked.
					row["MaBienThe"] = row["MaHang"]?.ToString() + "|" + row["MauSac"] + "|" + row["Size"];
				}
			}
		}
		if (QlMaBo)
		{
			gMaBo.aaDeleteRowNull();
			foreach (DataRow maBoRow in gMaBo.Table.Rows)
			{
				if (DataUtil.CanAccess(maBoRow))
				{
					maBoRow["MaHangCha"] = maHang;
				}
			}
		}
		if (QlDonViTinhQuyDoi)
		{
			gDVT.aaDeleteRowNull();
			foreach (DataRow dvtRow in gDVT.Table.Rows)
			{
				if (DataUtil.CanAccess(dvtRow))
				{
					dvtRow["MaHang"] = maHang;
				}
			}
		}
		// The product-type number is written back only when it differs from the loaded value.
		if (base.dtInfo.Columns.Contains("LoaiHH"))
		{
			int loaiHH = PosLoaiHangHoa.ToNumber(chkIsVatTu.Checked, chkIsNVL.Checked, chkIsMaVo.Checked);
			int loaiHHCu = Fields.ToInt(base.Entity.drInfo["LoaiHH"]);
			if (loaiHH != loaiHHCu)
			{
				base.Entity.drInfo["LoaiHH"] = loaiHH;
			}
		}
		db.UpdateTable("select * from S00T_HangHoa", base.dtInfo);
		if (QlMauSize)
		{
			db.UpdateTable("select * from S00T_HangHoa_Detail", g.Table);
		}
		// In edit mode, the stored base-unit row follows the base unit now chosen in cboDVT.
		if (base.Mode == Status_Form.Edit)
		{
			db.ExecNonQuery("Update S00T_HangHoa_DVT set MaDVT = @MaDVT where MaHang = @MaHang and isnull(CoBan,0) = 1", "@MaDVT", SqlDbType.NVarChar, selectedValue, "@MaHang", SqlDbType.NVarChar, base.Entity.ID1);
		}
		if (QlDonViTinhQuyDoi)
		{
			db.UpdateTable("select * from S00T_HangHoa_DVT", gDVT.Table);
		}
		if (QlMaBo)
		{
			db.UpdateTable("select * from S00T_HangHoa_MaBo", gMaBo.Table);
		}
		// When the product has no base-unit row yet, one is inserted with factor 1 and flagged as
		// base, purchase and sale unit.
		DataTable dvtCoBan = db.FetchTable("select * from S00T_HangHoa_DVT where MaHang=@MaHang and CoBan=1", "@MaHang", SqlDbType.NVarChar, maHang);
		if (dvtCoBan.Rows.Count <= 0)
		{
			DataRow newRow = dvtCoBan.NewRow();
			dvtCoBan.Rows.Add(newRow);
			newRow["MaHang"] = maHang;
			newRow["MaDVT"] = selectedValue;
			newRow["HeSoQD"] = 1;
			newRow["CoBan"] = 1;
			newRow["Mua"] = 1;
			newRow["Ban"] = 1;
			db.UpdateTable("select * from S00T_HangHoa_DVT", dvtCoBan);
		}
		// The price-list codes come from LoadInfo's pivot. They tell the procedure which default
		// wholesale, retail and purchase lists to update with the three prices on the form.
		string maBGMua = Fields.ToText(base.Entity.drInfo["MaBGMua"]);
		string maBGSi = Fields.ToText(base.Entity.drInfo["MaBGSi"]);
		string maBGLe = Fields.ToText(base.Entity.drInfo["MaBGLe"]);
		db.ExecProc_NonQuery("S00S_UpdateGia_FromHangHoa", "@MaHang", SqlDbType.NVarChar, maHang, "@MaDVT", SqlDbType.NVarChar, selectedValue, "@GiaSi", SqlDbType.Float, txtGiaBanSi.NumValue, "@GiaLe", SqlDbType.Float, txtGiaBanLe.NumValue, "@GiaMua", SqlDbType.Float, txtGiaMua.NumValue, "@IDGiaSi", SqlDbType.NVarChar, maBGSi, "@IDGiaLe", SqlDbType.NVarChar, maBGLe, "@IDGiaMua", SqlDbType.NVarChar, maBGMua);
		// Queues the product table for synchronization once the save steps have run.
		SyncManager.Processor.AddSync(EntityTableType.HangHoa);
	}

	/// <summary>
	/// Returns true when the procedure returns at least one row for this product and unit.
	/// </summary>
	private bool KTDVTDaSuDung(string MaHang, string MaDVT)
	{
		return Db.FetchTable("S00S_KTDVTDaSuDung", "@MaHang", SqlDbType.NVarChar, MaHang, "@MaDVT", SqlDbType.NVarChar, MaDVT).Rows.Count > 0;
	}

	/// <summary>
	/// A code passed to the constructor is copied to the secondary code. Focus then goes to the
	/// name if a code is already filled in, and to the code otherwise. Active and stock-tracking
	/// default to on, and the kit toggle starts off.
	/// </summary>
	protected override void NewMode()
	{
		SetDataControl();
		LoadItems();
		chkMaBo.Checked = false;
		txtMaHang.Text = base.Entity.ID1;
		txtMaHang2.Text = txtMaHang.Text;
		txtNguoiTao.Text = CurrentUser.User;
		dtpNgayTao.Value = DateTime.Now;
		txtMaHang.AllowEdit = true;
		txtMaHang2.AllowEdit = true;
		if (!txtMaHang.IsEmpty)
		{
			txtTenHang_V.Select();
		}
		else
		{
			txtMaHang.Select();
		}
		chkSuDung.Checked = true;
		chkTinhTonKho.Checked = true;
		dtpNgayTao.Value = DateTime.Now;
	}

	/// <summary>
	/// Also loads the product image, and the code stays read-only.
	/// </summary>
	protected override void ReadOnlyMode()
	{
		SetDataControl();
		LoadItems();
		LoadImage();
		txtMaHang.AllowEdit = false;
	}

	/// <summary>
	/// Fills in the current user as creator when the loaded record has none.
	/// </summary>
	protected override void EditMode()
	{
		SetDataControl();
		LoadItems();
		txtTenHang_V.Focus();
		if (string.IsNullOrEmpty(txtNguoiTao.Text))
		{
			txtNguoiTao.Text = CurrentUser.User;
		}
	}

	/// <summary>
	/// Rebinds each enabled grid to fresh rows for the current code. In the variant grid, the
	/// colour and size columns are shown only for the dimensions that are tracked.
	/// </summary>
	private void LoadItems()
	{
		if (QlMauSize)
		{
			g.Redraw = false;
			g.DataSource = GetTableMauSize();
			g.SetFormatGrid();
			bool isQLColorItem = PosThietLap.IsQLColorItem;
			bool isQLSizeItem = PosThietLap.IsQLSizeItem;
			g.Column("MauSac").Display(isQLColorItem);
			g.Column("TenMau").Display(isQLColorItem);
			g.Column("Size").Display(isQLSizeItem);
			g.Column("TenSize").Display(isQLSizeItem);
		}
		if (QlMaBo)
		{
			gMaBo.Redraw = false;
			gMaBo.DataSource = GetTableMaBo();
			gMaBo.SetFormatGrid();
		}
		if (QlDonViTinhQuyDoi)
		{
			gDVT.Redraw = false;
			gDVT.DataSource = GetTableDVTQuyDoi();
			gDVT.SetFormatGrid();
		}
	}

	/// <summary>
	/// Reads the product image from its attachment path, falling back to Resources.NoImages. Load
	/// errors are logged and not rethrown.
	/// </summary>
	private void LoadImage()
	{
		string maHang = base.Entity.ID1;
		if (!string.IsNullOrEmpty(maHang))
		{
			string hangHoaPath = AttachmentFactory.GetHangHoaPath(maHang);
			try
			{
				picItemImage.Image = FileSyncs.LoadImage(hangHoaPath, Resources.NoImages);
			}
			catch (Exception ex)
			{
				log.Error("[{0}] Error load image {1}", hangHoaPath, ex.Message);
			}
		}
	}

	private void S00F_HangHoa_FormClosing(object sender, FormClosingEventArgs e)
	{
	}

	/// <summary>
	/// Rebuilds the variant key when colour or size changes, using only the tracked parts. Size
	/// alone gives SP01|M, colour alone gives SP01|RED, and both give SP01|RED|M. Save later
	/// rebuilds every key with all three parts.
	/// </summary>
	private void g_AfterEdit(object sender, RowColEventArgs e)
	{
		string name = g.Cols[e.Col].Name;
		if (!StringUtils.IsEqual("MauSac", name) && !StringUtils.IsEqual("Size", name))
		{
			return;
		}
		if (PosThietLap.IsQLSizeItem && !PosThietLap.IsQLColorItem)
		{
			g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "Size"];
		}
		else if (!PosThietLap.IsQLSizeItem && PosThietLap.IsQLColorItem)
		{
			g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "MauSac"];
		}
		else
		{
			g[g.Row, "MaBienThe"] = g[g.Row, "MaHang"]?.ToString() + "|" + g[g.Row, "MauSac"] + "|" + g[g.Row, "Size"];
		}
	}

	/// <summary>
	/// Stamps the current product code on a variant row as soon as editing starts, so the key built
	/// after the edit has its first part.
	/// </summary>
	private void g_StartEdit(object sender, RowColEventArgs e)
	{
		g[g.Row, "MaHang"] = txtMaHang.Text;
	}

	/// <summary>
	/// Only the component code column uses the kit drop-down, opened with the row's current code.
	/// </summary>
	private void gMaBo_StartEdit(object sender, RowColEventArgs e)
	{
		string name = gMaBo.Cols[e.Col].Name;
		if (StringUtils.IsEqual("MaHang", name))
		{
			cboGridMaBo.StartEdit(gMaBo.GetValueString("MaHang"));
			gMaBo.Editor = cboGridMaBo;
		}
	}

	/// <summary>
	/// Fills the row from the chosen product: code, barcode, name and unit. It then moves editing
	/// to the unit column, sets a default quantity of 1 and links the row to this product as
	/// parent.
	/// </summary>
	private void sfMaBo_aaItemSelected(DataRow dr)
	{
		gMaBo.Editor.Text = Convert.ToString(CoreCols.GetString("Code", dr));
		gMaBo[gMaBo.Row, "BarCode"] = dr["BarCode"];
		gMaBo[gMaBo.Row, "TenHang"] = CoreCols.GetString("Name", dr);
		gMaBo[gMaBo.Row, "MaDVT"] = dr["DVT"];
		gMaBo.StartEditing(gMaBo.Row, gMaBo.Cols["MaDVT"].Index);
		gMaBo[gMaBo.Row, "SoLuong"] = 1;
		gMaBo[gMaBo.Row, "MaHangCha"] = txtMaHang.Text;
	}

	/// <summary>
	/// Needs a product code before it can attach a file. The chosen file is registered as this
	/// product's attachment, and then the stored copy is displayed.
	/// </summary>
	private void picItemImage_Click(object sender, EventArgs e)
	{
		if (string.IsNullOrEmpty(txtMaHang.Text))
		{
			return;
		}
		OpenFileDialog openFileDialog = new OpenFileDialog();
		openFileDialog.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
		if (openFileDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		string fileName = openFileDialog.FileName;
		AttachmentInfo attachmentInfo = AttachmentFactory.AddHangHoa(fileName, txtMaHang.Text);
		try
		{
			picItemImage.Image = FileSyncs.LoadImage(attachmentInfo.AbsolutePath, Resources.NoImages);
		}
		catch (Exception ex)
		{
			log.Error("[{0}] Error load image {1}", fileName, ex.Message);
		}
	}

	private void txtMoTa_aaKeyDown(object sender, KeyEventArgs e)
	{
	}

	/// <summary>
	/// Turning kit mode on jumps to the component tab so the list can be filled in.
	/// </summary>
	private void chkMaBo_CheckedChanged(object sender, EventArgs e)
	{
		if (chkMaBo.Checked)
		{
			tabMain.SelectedTab = pageMaBo;
			gMaBo.Focus();
		}
	}

	/// <summary>
	/// While the shell-check toggle is on, the shell-code check box cannot be changed by hand.
	/// </summary>
	private void chkCheckMaVo_CheckedChanged(object sender, EventArgs e)
	{
		chkIsMaVo.Enabled = !chkCheckMaVo.Checked;
	}

	/// <summary>
	/// Asks the procedure for the colour/size rows of the current code, passing empty colour, size
	/// and unit filters and the form language.
	/// </summary>
	private DataTable TaoMauSize()
	{
		return Db.FetchTable("S00S_Tao_MauSize", "@MaHang", SqlDbType.NVarChar, txtMaHang.Text, "@MaMau", SqlDbType.NVarChar, "", "@MaSize", SqlDbType.NVarChar, "", "@MaDVT", SqlDbType.NVarChar, "", "@lang", SqlDbType.NVarChar, base.lg);
	}

	/// <summary>
	/// On a new form, the generated rows replace the grid and are marked Added so UpdateTable
	/// inserts them. In edit mode, only colour/size pairs not already in the grid are appended. For
	/// example, generated RED/M and RED/L against an existing RED/M adds only RED/L. Other modes do
	/// nothing.
	/// </summary>
	private void btnMauSize_Click(object sender, EventArgs e)
	{
		if (string.IsNullOrEmpty(txtMaHang.Text))
		{
			Msg.Warning("Bạn chưa nhập mã hàng hóa");
			return;
		}
		DataTable mauSizeTable = TaoMauSize();
		if (base.IsNewForm)
		{
			g.Redraw = false;
			g.Table.Clear();
			foreach (DataRow row in mauSizeTable.Rows)
			{
				row.SetAdded();
			}
			g.Redraw = false;
			g.DataSource = mauSizeTable;
			g.SetFormatGrid();
			g.Redraw = true;
		}
		else
		{
			if (base.Mode != Status_Form.Edit)
			{
				return;
			}
			g.Redraw = false;
			DataTable table = g.Table;
			List<string> columns = DataUtil.GetColumns(mauSizeTable);
			foreach (DataRow mauSizeRow in mauSizeTable.Rows)
			{
				if (table.Select("MauSac='" + Convert.ToString(mauSizeRow["MauSac"]) + "' AND Size='" + Convert.ToString(mauSizeRow["Size"]) + "'").Length == 0)
				{
					DataRow newRow = table.NewRow();
					DataUtil.CopyRow(mauSizeRow, newRow, columns);
					table.Rows.Add(newRow);
				}
			}
			g.Redraw = true;
		}
	}

	/// <summary>
	/// Removes the selected variant rows from the grid.
	/// </summary>
	private void btnDeleteRow_Click(object sender, EventArgs e)
	{
		g.DeleteSelectedRows();
	}

	/// <summary>
	/// A positive catch-weight factor on a base unit of M, M2 or M3 (in any letter case) needs
	/// confirmation, and answering No resets it to 0. The formula combo is usable only while the
	/// factor is 0 or less, and it is cleared when the factor turns positive.
	/// </summary>
	private void txtHSQDCW_Validated(object sender, EventArgs e)
	{
		if (txtHSQDCW.NumValue > 0.0 && (cboDVT.SelectedValue.ToUpper() == "M2" || cboDVT.SelectedValue.ToUpper() == "M" || cboDVT.SelectedValue.ToUpper() == "M3") && Msg.Question("Đơn vị tính của mặt hàng là " + cboDVT.SelectedValue + " bạn có chắc muốn sử dụng mặt hàng theo catch weight ") == DialogResult.No)
		{
			txtHSQDCW.NumValue = 0.0;
		}
		bool allowCongThuc = !(txtHSQDCW.NumValue > 0.0);
		cboCongThuc.Enabled = allowCongThuc;
		if (!allowCongThuc && !cboCongThuc.IsEmpty)
		{
			cboCongThuc.Clear();
		}
	}

	private void cboCongThuc_aaItemChanged(object sender, EventArgs e)
	{
	}

	private void txtModel_aaTextChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Pivots the default, active, non-cancelled price lists that contain this product by type: 0
	/// is wholesale, 1 is retail and any other type is purchase. Both the price (Gia1) and the list
	/// code are joined onto the product row. For example, retail list BG01 at 50000 gives GiaBanLe
	/// 50000 and MaBGLe BG01.
	/// </summary>
	private void LoadInfo()
	{
		base.dtInfo = Db.QueryReturnTable("WITH giaItem AS (\r\n\tSELECT MaHang,GiaBanSi,GiaBanLe,GiaMua\r\n\tFROM (SELECT m.MaHang,m.Gia1,LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'GiaBanSi'\r\n\t\t\t\tWHEN i.LoaiBG = 1 THEN 'GiaBanLe' ELSE 'GiaMua' end\r\n\t\tFROM S00T_DMGiaBan_Info i INNER JOIN S00T_DMGiaBan_Item m ON i.MaBG =m.MaBG\r\n\t\t\tAND i.MaBGMacDinh = 1 AND ISNULL(i.Huy,0) =0 AND i.SuDung = 1\r\n\t\tWHERE m.MaHang = @MaHang\r\n\t) Gias\r\n\tPIVOT (\r\n\t  max(Gia1) FOR LoaiBG\r\n\t  IN ([GiaBanSi],[GiaBanLe],[GiaMua])\r\n\t) AS PivotGias\r\n), giaInfo AS (\r\n\tSELECT MaHang,MaBGSi,MaBGLe,MaBGMua\r\n\tFROM (SELECT m.MaHang,LoaiBG=CASE WHEN i.LoaiBG = 0 THEN 'MaBGSi'\r\n\t\t\tWHEN i.LoaiBG = 1 THEN 'MaBGLe' ELSE 'MaBGMua' end ,m.MaBG\r\n\t\tFROM S00T_DMGiaBan_Info i INNER JOIN S00T_DMGiaBan_Item m ON i.MaBG =m.MaBG\r\n\t\t\tAND i.MaBGMacDinh =1 AND ISNULL(i.Huy,0) =0 AND i.SuDung = 1\r\n\t\tWHERE m.MaHang = @MaHang\r\n\t) Gias\r\n\tPIVOT (max(MaBG) FOR LoaiBG\r\n\t  IN ([MaBGSi],[MaBGLe],[MaBGMua])\r\n\t) AS PivotBG\r\n)\r\nSELECT giaItem.GiaBanSi,giaItem.GiaBanLe,giaItem.GiaMua,giaInfo.MaBGLe,giaInfo.MaBGSi,giaInfo.MaBGMua,a.*\r\nFROM dbo.S00T_HangHoa a WITH (NOLOCK)\r\n\tLEFT JOIN giaInfo ON a.MaHang = giaInfo.MaHang\r\n\tLEFT JOIN giaItem ON a.MaHang = giaItem.MaHang\r\nWHERE a.MaHang = @MaHang", "@MaHang", SqlDbType.NVarChar, base.strID1);
		// When no product is found, a blank row is added with active and stock-tracking on, so the
		// controls have a row to bind to.
		if (base.dtInfo.Rows.Count <= 0)
		{
			base.dtInfo.Rows.Add();
			CoreCols.SetValue("SuDung", base.Entity.drInfo, true);
			CoreCols.SetValue("TinhTonKho", base.Entity.drInfo, true);
		}
	}

	/// <summary>
	/// Disposes the designer components before the base form disposes itself.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. Some designer defaults are overridden at runtime: chkMaBo starts checked
	/// but NewMode clears it, and tabMain starts on index 3 but SetEnableControl selects pageInfo.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(S00F_HangHoa));
		tabMain = new MetroTabControl();
		pageInfo = new MetroTabPage();
		grpBoSung = new MetroGroupBox();
		cboMoHinhGiaBan = new SydaraComboBox();
		txtHSQDCW = new SydaraNumber();
		cboCongThuc = new SydaraComboBox();
		cboMoHinhGiaMua = new SydaraComboBox();
		cboMaNCC = new SydaraComboBox();
		cboMaDVTCW = new SydaraComboBox();
		txtText1 = new SydaraTextBox();
		txtChieuDay = new SydaraNumber();
		txtChieuRong = new SydaraNumber();
		txtQuiCach = new SydaraTextBox();
		txtChieuDai = new SydaraNumber();
		txtNamSX = new SydaraTextBox();
		txtMauSac = new SydaraTextBox();
		txtLabel = new SydaraTextBox();
		txtTrongLuong = new SydaraNumber();
		txtOrigin = new SydaraTextBox();
		txtKichThuoc = new SydaraNumber();
		txtModel = new SydaraTextBox();
		grpChung = new MetroGroupBox();
		txtMaHang = new SydaraTextBox();
		txtMoTa = new SydaraTextBox();
		cboViTriKho = new SydaraComboBox();
		cboWarehouseID = new SydaraComboBox();
		txtSLTonToiThieu = new SydaraNumber();
		txtGiaMua = new SydaraNumber();
		txtMaHang2 = new SydaraTextBox();
		txtGiaBanSi = new SydaraNumber();
		txtSoNgayBH = new SydaraNumber();
		txtSLTonToiDa = new SydaraNumber();
		txtGiaBanLe = new SydaraNumber();
		txtTenHang_V = new SydaraTextBox();
		cboDVT = new SydaraComboBox();
		cboNhomHang = new SydaraComboBox();
		pageDVT = new MetroTabPage();
		cboGridMaDVT = new SydaraComboBox();
		gDVT = new AdaGrid();
		lblHelpDVT = new Label();
		pageMauSize = new MetroTabPage();
		pnMore = new Panel();
		btnDeleteRow = new MetroLink();
		btnMauSize = new MetroLink();
		g = new AdaGrid();
		pageMaBo = new MetroTabPage();
		cboGridMaBo = new SydaraComboBox();
		gMaBo = new AdaGrid();
		lblHelpMaBo = new Label();
		cboCachTinhGiaVon = new SydaraComboBox();
		chkMaBo = new Toggle();
		pnLeft = new MetroPanel();
		txtNguoiTao = new SydaraTextBox();
		lblQLVoBia = new Label();
		chkCheckMaVo = new Toggle();
		lblQLViTriKho = new Label();
		chkCheckViTriKho = new Toggle();
		lblQLLotDate = new Label();
		chkIsAutoLot = new Toggle();
		lblSales = new Label();
		lblLaMaBo = new Label();
		chkSales = new Toggle();
		label1 = new Label();
		lblPurchase = new Label();
		chkPurchase = new Toggle();
		groupLoaiHangHoa = new GroupBox();
		chkIsTP = new AdaCheckBox();
		chkIsDV = new AdaCheckBox();
		chkIsMaVo = new AdaCheckBox();
		chkIsNVL = new AdaCheckBox();
		chkIsVatTu = new AdaCheckBox();
		lblTheoDoiTonKhotxt = new Label();
		lblCoSuDungtxt = new Label();
		chkTinhTonKho = new Toggle();
		chkSuDung = new Toggle();
		picItemImage = new PictureBox();
		dtpNgayTao = new DateEditor();
		tabMain.SuspendLayout();
		pageInfo.SuspendLayout();
		grpBoSung.SuspendLayout();
		grpChung.SuspendLayout();
		pageDVT.SuspendLayout();
		((ISupportInitialize)gDVT).BeginInit();
		pageMauSize.SuspendLayout();
		pnMore.SuspendLayout();
		((ISupportInitialize)g).BeginInit();
		pageMaBo.SuspendLayout();
		((ISupportInitialize)gMaBo).BeginInit();
		pnLeft.SuspendLayout();
		groupLoaiHangHoa.SuspendLayout();
		((ISupportInitialize)picItemImage).BeginInit();
		SuspendLayout();
		btnESC.AutoSize = true;
		btnESC.FlatAppearance.BorderColor = Color.DarkGray;
		btnESC.FlatAppearance.BorderSize = 0;
		btnESC.Location = new Point(1341, 6);
		btnESC.Size = new Size(69, 36);
		btnF4.AutoSize = true;
		btnF4.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
		btnF4.FlatAppearance.BorderSize = 0;
		btnF4.Location = new Point(1253, 6);
		btnF5.AutoSize = true;
		btnF5.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
		btnF5.FlatAppearance.BorderSize = 0;
		btnF5.Location = new Point(1149, 6);
		btnF2.AutoSize = true;
		btnF2.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
		btnF2.FlatAppearance.BorderSize = 0;
		btnF2.Location = new Point(1045, 6);
		btnF3.AutoSize = true;
		btnF3.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
		btnF3.FlatAppearance.BorderSize = 0;
		btnF3.Location = new Point(930, 6);
		btnRefresh.AutoSize = true;
		btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
		btnRefresh.FlatAppearance.BorderSize = 0;
		btnRefresh.Location = new Point(830, 6);
		btnRefresh.Size = new Size(80, 36);
		btnRefresh.Text = "Refesh";
		lblLineHeader.Size = new Size(1418, 1);
		tabMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		tabMain.Controls.Add(pageInfo);
		tabMain.Controls.Add(pageDVT);
		tabMain.Controls.Add(pageMauSize);
		tabMain.Controls.Add(pageMaBo);
		tabMain.Location = new Point(0, 50);
		tabMain.Name = "tabMain";
		tabMain.SelectedIndex = 3;
		tabMain.Size = new Size(1172, 746);
		tabMain.TabIndex = 16;
		tabMain.Tag = "n";
		tabMain.UseSelectable = true;
		pageInfo.AutoScroll = true;
		pageInfo.Controls.Add(grpBoSung);
		pageInfo.Controls.Add(grpChung);
		pageInfo.HorizontalScrollbar = true;
		pageInfo.HorizontalScrollbarBarColor = true;
		pageInfo.HorizontalScrollbarHighlightOnWheel = false;
		pageInfo.HorizontalScrollbarSize = 10;
		pageInfo.Location = new Point(4, 38);
		pageInfo.Name = "pageInfo";
		pageInfo.Size = new Size(1164, 704);
		pageInfo.TabIndex = 0;
		pageInfo.Text = "Thông tin chung";
		pageInfo.VerticalScrollbar = true;
		pageInfo.VerticalScrollbarBarColor = true;
		pageInfo.VerticalScrollbarHighlightOnWheel = false;
		pageInfo.VerticalScrollbarSize = 10;
		grpBoSung.BackColor = Color.FromArgb(255, 255, 255);
		grpBoSung.BorderStyle = MetroGroupBox.BorderMode.Header;
		grpBoSung.Controls.Add(cboMoHinhGiaBan);
		grpBoSung.Controls.Add(txtHSQDCW);
		grpBoSung.Controls.Add(cboCongThuc);
		grpBoSung.Controls.Add(cboMoHinhGiaMua);
		grpBoSung.Controls.Add(cboMaNCC);
		grpBoSung.Controls.Add(cboMaDVTCW);
		grpBoSung.Controls.Add(txtText1);
		grpBoSung.Controls.Add(txtChieuDay);
		grpBoSung.Controls.Add(txtChieuRong);
		grpBoSung.Controls.Add(txtQuiCach);
		grpBoSung.Controls.Add(txtChieuDai);
		grpBoSung.Controls.Add(txtNamSX);
		grpBoSung.Controls.Add(txtMauSac);
		grpBoSung.Controls.Add(txtLabel);
		grpBoSung.Controls.Add(txtTrongLuong);
		grpBoSung.Controls.Add(txtOrigin);
		grpBoSung.Controls.Add(txtKichThuoc);
		grpBoSung.Controls.Add(txtModel);
		grpBoSung.DrawBottomLine = false;
		grpBoSung.DrawShadows = false;
		grpBoSung.Font = new Font("Segoe UI Light", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
		grpBoSung.FontSize = MetroLabelSize.Medium;
		grpBoSung.FontWeight = MetroLabelWeight.Light;
		grpBoSung.ForeColor = Color.FromArgb(0, 174, 219);
		grpBoSung.Location = new Point(596, 3);
		grpBoSung.Name = "grpBoSung";
		grpBoSung.PaintDefault = false;
		grpBoSung.Size = new Size(561, 665);
		grpBoSung.Style = MetroColorStyle.Blue;
		grpBoSung.StyleManager = null;
		grpBoSung.TabIndex = 208;
		grpBoSung.TabStop = false;
		grpBoSung.Tag = "n";
		grpBoSung.Text = "Thông tin bổ sung";
		grpBoSung.Theme = MetroThemeStyle.Light;
		grpBoSung.UseStyleColors = true;
		cboMoHinhGiaBan.aaCodeWidth = 70;
		cboMoHinhGiaBan.aaLabel = "Mô hình giá bán";
		cboMoHinhGiaBan.aaLabelWidth = 0;
		cboMoHinhGiaBan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMoHinhGiaBan.BackColor = Color.White;
		cboMoHinhGiaBan.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboMoHinhGiaBan.Label = "Mô hình giá bán";
		cboMoHinhGiaBan.LabelHorizontal = true;
		cboMoHinhGiaBan.Location = new Point(315, 387);
		cboMoHinhGiaBan.Margin = new Padding(5, 5, 7, 5);
		cboMoHinhGiaBan.Name = "cboMoHinhGiaBan";
		cboMoHinhGiaBan.Size = new Size(220, 49);
		cboMoHinhGiaBan.TabIndex = 34;
		txtHSQDCW.aaForeColor = SystemColors.WindowText;
		txtHSQDCW.aaLabelWidth = 324;
		txtHSQDCW.aaTextAlign = HorizontalAlignment.Right;
		txtHSQDCW.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtHSQDCW.BackColor = Color.White;
		txtHSQDCW.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtHSQDCW.ForeColor = Color.Black;
		txtHSQDCW.Label = "Hệ số quy đổi CW";
		txtHSQDCW.LabelHorizontal = true;
		txtHSQDCW.Location = new Point(315, 284);
		txtHSQDCW.Name = "txtHSQDCW";
		txtHSQDCW.Size = new Size(220, 48);
		txtHSQDCW.TabIndex = 33;
		cboCongThuc.aaCodeWidth = 215;
		cboCongThuc.aaLabel = "Công thức";
		cboCongThuc.aaLabelWidth = 65;
		cboCongThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboCongThuc.BackColor = Color.White;
		cboCongThuc.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboCongThuc.Label = "Công thức";
		cboCongThuc.LabelHorizontal = true;
		cboCongThuc.Location = new Point(17, 333);
		cboCongThuc.Margin = new Padding(5, 5, 7, 5);
		cboCongThuc.Name = "cboCongThuc";
		cboCongThuc.Size = new Size(520, 49);
		cboCongThuc.TabIndex = 32;
		cboCongThuc.aaItemChanged += new EventHandler(cboCongThuc_aaItemChanged);
		cboMoHinhGiaMua.aaCodeWidth = 70;
		cboMoHinhGiaMua.aaLabel = "Mô hình giá mua";
		cboMoHinhGiaMua.aaLabelWidth = 0;
		cboMoHinhGiaMua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMoHinhGiaMua.BackColor = Color.White;
		cboMoHinhGiaMua.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboMoHinhGiaMua.Label = "Mô hình giá mua";
		cboMoHinhGiaMua.LabelHorizontal = true;
		cboMoHinhGiaMua.Location = new Point(17, 387);
		cboMoHinhGiaMua.Margin = new Padding(5, 5, 7, 5);
		cboMoHinhGiaMua.Name = "cboMoHinhGiaMua";
		cboMoHinhGiaMua.Size = new Size(293, 49);
		cboMoHinhGiaMua.TabIndex = 31;
		cboMaNCC.aaCodeWidth = 130;
		cboMaNCC.aaLabel = "Nhà cung cấp";
		cboMaNCC.aaLabelWidth = 0;
		cboMaNCC.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMaNCC.BackColor = Color.White;
		cboMaNCC.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboMaNCC.Label = "Nhà cung cấp";
		cboMaNCC.LabelHorizontal = true;
		cboMaNCC.Location = new Point(16, 458);
		cboMaNCC.Margin = new Padding(5, 5, 7, 5);
		cboMaNCC.Name = "cboMaNCC";
		cboMaNCC.Size = new Size(294, 49);
		cboMaNCC.TabIndex = 30;
		cboMaDVTCW.aaCodeWidth = 130;
		cboMaDVTCW.aaLabel = "Đơn vị tính CW";
		cboMaDVTCW.aaLabelWidth = 0;
		cboMaDVTCW.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMaDVTCW.BackColor = Color.White;
		cboMaDVTCW.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboMaDVTCW.Label = "Đơn vị tính CW";
		cboMaDVTCW.LabelHorizontal = true;
		cboMaDVTCW.Location = new Point(17, 281);
		cboMaDVTCW.Margin = new Padding(5, 5, 7, 5);
		cboMaDVTCW.Name = "cboMaDVTCW";
		cboMaDVTCW.Size = new Size(294, 49);
		cboMaDVTCW.TabIndex = 29;
		txtText1.aaForeColor = SystemColors.WindowText;
		txtText1.aaLabelWidth = 127;
		txtText1.aaMultiline = true;
		txtText1.aaTextAlign = HorizontalAlignment.Left;
		txtText1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtText1.BackColor = Color.White;
		txtText1.CharacterCasing = CharacterCasing.Normal;
		txtText1.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtText1.ForeColor = Color.Black;
		txtText1.Label = "Diễn giải:";
		txtText1.LabelHorizontal = true;
		txtText1.Location = new Point(17, 525);
		txtText1.MaxLength = 0;
		txtText1.Name = "txtText1";
		txtText1.PasswordChar = '\0';
		txtText1.Size = new Size(518, 108);
		txtText1.TabIndex = 28;
		txtChieuDay.aaForeColor = SystemColors.WindowText;
		txtChieuDay.aaLabelWidth = 324;
		txtChieuDay.aaTextAlign = HorizontalAlignment.Right;
		txtChieuDay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtChieuDay.BackColor = Color.White;
		txtChieuDay.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtChieuDay.ForeColor = Color.Black;
		txtChieuDay.Label = "Chiều dày:";
		txtChieuDay.LabelHorizontal = true;
		txtChieuDay.Location = new Point(317, 233);
		txtChieuDay.Name = "txtChieuDay";
		txtChieuDay.Size = new Size(220, 47);
		txtChieuDay.TabIndex = 27;
		txtChieuRong.aaForeColor = SystemColors.WindowText;
		txtChieuRong.aaLabelWidth = 324;
		txtChieuRong.aaTextAlign = HorizontalAlignment.Right;
		txtChieuRong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtChieuRong.BackColor = Color.White;
		txtChieuRong.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtChieuRong.ForeColor = Color.Black;
		txtChieuRong.Label = "Chiều rộng:";
		txtChieuRong.LabelHorizontal = true;
		txtChieuRong.Location = new Point(317, 182);
		txtChieuRong.Name = "txtChieuRong";
		txtChieuRong.Size = new Size(220, 47);
		txtChieuRong.TabIndex = 25;
		txtQuiCach.aaForeColor = SystemColors.WindowText;
		txtQuiCach.aaLabelWidth = 324;
		txtQuiCach.aaMultiline = false;
		txtQuiCach.aaTextAlign = HorizontalAlignment.Left;
		txtQuiCach.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtQuiCach.BackColor = Color.White;
		txtQuiCach.CharacterCasing = CharacterCasing.Normal;
		txtQuiCach.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtQuiCach.ForeColor = Color.Black;
		txtQuiCach.Label = "Quy cách:";
		txtQuiCach.LabelHorizontal = true;
		txtQuiCach.Location = new Point(17, 229);
		txtQuiCach.MaxLength = 0;
		txtQuiCach.Name = "txtQuiCach";
		txtQuiCach.PasswordChar = '\0';
		txtQuiCach.Size = new Size(294, 50);
		txtQuiCach.TabIndex = 24;
		txtChieuDai.aaForeColor = SystemColors.WindowText;
		txtChieuDai.aaLabelWidth = 324;
		txtChieuDai.aaTextAlign = HorizontalAlignment.Right;
		txtChieuDai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtChieuDai.BackColor = Color.White;
		txtChieuDai.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtChieuDai.ForeColor = Color.Black;
		txtChieuDai.Label = "Chiều dài:";
		txtChieuDai.LabelHorizontal = true;
		txtChieuDai.Location = new Point(317, 131);
		txtChieuDai.Name = "txtChieuDai";
		txtChieuDai.Size = new Size(220, 47);
		txtChieuDai.TabIndex = 23;
		txtNamSX.aaForeColor = SystemColors.WindowText;
		txtNamSX.aaLabelWidth = 324;
		txtNamSX.aaMultiline = false;
		txtNamSX.aaTextAlign = HorizontalAlignment.Left;
		txtNamSX.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtNamSX.BackColor = Color.White;
		txtNamSX.CharacterCasing = CharacterCasing.Normal;
		txtNamSX.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtNamSX.ForeColor = Color.Black;
		txtNamSX.Label = "Năm sản xuất:";
		txtNamSX.LabelHorizontal = true;
		txtNamSX.Location = new Point(17, 178);
		txtNamSX.MaxLength = 0;
		txtNamSX.Name = "txtNamSX";
		txtNamSX.PasswordChar = '\0';
		txtNamSX.Size = new Size(294, 50);
		txtNamSX.TabIndex = 22;
		txtMauSac.aaForeColor = SystemColors.WindowText;
		txtMauSac.aaLabelWidth = 324;
		txtMauSac.aaMultiline = false;
		txtMauSac.aaTextAlign = HorizontalAlignment.Left;
		txtMauSac.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtMauSac.BackColor = Color.White;
		txtMauSac.CharacterCasing = CharacterCasing.Normal;
		txtMauSac.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtMauSac.ForeColor = Color.Black;
		txtMauSac.Label = "Màu sắc:";
		txtMauSac.LabelHorizontal = true;
		txtMauSac.Location = new Point(315, 460);
		txtMauSac.MaxLength = 0;
		txtMauSac.Name = "txtMauSac";
		txtMauSac.PasswordChar = '\0';
		txtMauSac.Size = new Size(220, 50);
		txtMauSac.TabIndex = 21;
		txtLabel.aaForeColor = SystemColors.WindowText;
		txtLabel.aaLabelWidth = 294;
		txtLabel.aaMultiline = false;
		txtLabel.aaTextAlign = HorizontalAlignment.Left;
		txtLabel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtLabel.BackColor = Color.White;
		txtLabel.CharacterCasing = CharacterCasing.Normal;
		txtLabel.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtLabel.ForeColor = Color.Black;
		txtLabel.Label = "Hãng sản xuất:";
		txtLabel.LabelHorizontal = true;
		txtLabel.Location = new Point(17, 127);
		txtLabel.MaxLength = 0;
		txtLabel.Name = "txtLabel";
		txtLabel.PasswordChar = '\0';
		txtLabel.Size = new Size(294, 50);
		txtLabel.TabIndex = 20;
		txtTrongLuong.aaForeColor = SystemColors.WindowText;
		txtTrongLuong.aaLabelWidth = 324;
		txtTrongLuong.aaTextAlign = HorizontalAlignment.Left;
		txtTrongLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtTrongLuong.BackColor = Color.White;
		txtTrongLuong.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtTrongLuong.ForeColor = Color.Black;
		txtTrongLuong.Label = "Trọng lượng:";
		txtTrongLuong.LabelHorizontal = true;
		txtTrongLuong.Location = new Point(317, 80);
		txtTrongLuong.Name = "txtTrongLuong";
		txtTrongLuong.Size = new Size(220, 48);
		txtTrongLuong.TabIndex = 19;
		txtOrigin.aaForeColor = SystemColors.WindowText;
		txtOrigin.aaLabelWidth = 324;
		txtOrigin.aaMultiline = false;
		txtOrigin.aaTextAlign = HorizontalAlignment.Left;
		txtOrigin.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtOrigin.BackColor = Color.White;
		txtOrigin.CharacterCasing = CharacterCasing.Normal;
		txtOrigin.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtOrigin.ForeColor = Color.Black;
		txtOrigin.Label = "Xuất sứ:";
		txtOrigin.LabelHorizontal = true;
		txtOrigin.Location = new Point(17, 76);
		txtOrigin.MaxLength = 0;
		txtOrigin.Name = "txtOrigin";
		txtOrigin.PasswordChar = '\0';
		txtOrigin.Size = new Size(294, 50);
		txtOrigin.TabIndex = 18;
		txtKichThuoc.aaForeColor = SystemColors.WindowText;
		txtKichThuoc.aaLabelWidth = 324;
		txtKichThuoc.aaTextAlign = HorizontalAlignment.Left;
		txtKichThuoc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtKichThuoc.BackColor = Color.White;
		txtKichThuoc.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtKichThuoc.ForeColor = Color.Black;
		txtKichThuoc.Label = "Kích thước:";
		txtKichThuoc.LabelHorizontal = true;
		txtKichThuoc.Location = new Point(317, 29);
		txtKichThuoc.Name = "txtKichThuoc";
		txtKichThuoc.Size = new Size(220, 47);
		txtKichThuoc.TabIndex = 17;
		txtModel.aaForeColor = SystemColors.WindowText;
		txtModel.aaLabelWidth = 324;
		txtModel.aaMultiline = false;
		txtModel.aaTextAlign = HorizontalAlignment.Left;
		txtModel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtModel.BackColor = Color.White;
		txtModel.CharacterCasing = CharacterCasing.Normal;
		txtModel.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtModel.ForeColor = Color.Black;
		txtModel.Label = "Kiểu:";
		txtModel.LabelHorizontal = true;
		txtModel.Location = new Point(17, 25);
		txtModel.MaxLength = 0;
		txtModel.Name = "txtModel";
		txtModel.PasswordChar = '\0';
		txtModel.Size = new Size(294, 49);
		txtModel.TabIndex = 16;
		txtModel.aaTextChanged += new aaTextChangedEventHandler(txtModel_aaTextChanged);
		grpChung.BackColor = Color.FromArgb(255, 255, 255);
		grpChung.BorderStyle = MetroGroupBox.BorderMode.Header;
		grpChung.Controls.Add(txtMaHang);
		grpChung.Controls.Add(txtMoTa);
		grpChung.Controls.Add(cboViTriKho);
		grpChung.Controls.Add(cboWarehouseID);
		grpChung.Controls.Add(txtSLTonToiThieu);
		grpChung.Controls.Add(txtGiaMua);
		grpChung.Controls.Add(txtMaHang2);
		grpChung.Controls.Add(txtGiaBanSi);
		grpChung.Controls.Add(txtSoNgayBH);
		grpChung.Controls.Add(txtSLTonToiDa);
		grpChung.Controls.Add(txtGiaBanLe);
		grpChung.Controls.Add(txtTenHang_V);
		grpChung.Controls.Add(cboDVT);
		grpChung.Controls.Add(cboNhomHang);
		grpChung.DrawBottomLine = false;
		grpChung.DrawShadows = false;
		grpChung.Font = new Font("Segoe UI Light", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
		grpChung.FontSize = MetroLabelSize.Medium;
		grpChung.FontWeight = MetroLabelWeight.Light;
		grpChung.ForeColor = Color.FromArgb(0, 174, 219);
		grpChung.Location = new Point(3, 3);
		grpChung.Name = "grpChung";
		grpChung.PaintDefault = false;
		grpChung.Size = new Size(568, 588);
		grpChung.Style = MetroColorStyle.Blue;
		grpChung.StyleManager = null;
		grpChung.TabIndex = 207;
		grpChung.TabStop = false;
		grpChung.Tag = "n";
		grpChung.Text = "Thông tin chung";
		grpChung.Theme = MetroThemeStyle.Light;
		grpChung.UseStyleColors = true;
		txtMaHang.aaForeColor = SystemColors.WindowText;
		txtMaHang.aaLabelWidth = 324;
		txtMaHang.aaMultiline = false;
		txtMaHang.aaTextAlign = HorizontalAlignment.Left;
		txtMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtMaHang.BackColor = Color.White;
		txtMaHang.CharacterCasing = CharacterCasing.Normal;
		txtMaHang.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtMaHang.ForeColor = Color.Black;
		txtMaHang.Label = "Mã hàng hoá:";
		txtMaHang.LabelHorizontal = true;
		txtMaHang.Location = new Point(22, 25);
		txtMaHang.MaxLength = 0;
		txtMaHang.Name = "txtMaHang";
		txtMaHang.PasswordChar = '\0';
		txtMaHang.Size = new Size(294, 50);
		txtMaHang.TabIndex = 0;
		txtMoTa.aaForeColor = SystemColors.WindowText;
		txtMoTa.aaLabelWidth = 65;
		txtMoTa.aaMultiline = true;
		txtMoTa.aaTextAlign = HorizontalAlignment.Left;
		txtMoTa.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtMoTa.BackColor = Color.White;
		txtMoTa.CharacterCasing = CharacterCasing.Normal;
		txtMoTa.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtMoTa.ForeColor = Color.FromArgb(64, 64, 64);
		txtMoTa.Label = "Mô tả:";
		txtMoTa.LabelHorizontal = true;
		txtMoTa.Location = new Point(21, 416);
		txtMoTa.MaxLength = 0;
		txtMoTa.Name = "txtMoTa";
		txtMoTa.PasswordChar = '\0';
		txtMoTa.Size = new Size(295, 94);
		txtMoTa.TabIndex = 6;
		txtMoTa.aaKeyDown += new aaKeyDownHandler(txtMoTa_aaKeyDown);
		cboViTriKho.aaCodeWidth = 130;
		cboViTriKho.aaLabel = "Vị trí kho mặc định";
		cboViTriKho.aaLabelWidth = 0;
		cboViTriKho.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboViTriKho.BackColor = Color.White;
		cboViTriKho.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboViTriKho.ForeColor = Color.FromArgb(64, 64, 64);
		cboViTriKho.Label = "Vị trí kho mặc định";
		cboViTriKho.LabelHorizontal = true;
		cboViTriKho.Location = new Point(21, 345);
		cboViTriKho.Margin = new Padding(5, 5, 7, 5);
		cboViTriKho.Name = "cboViTriKho";
		cboViTriKho.Size = new Size(294, 49);
		cboViTriKho.TabIndex = 206;
		cboWarehouseID.aaCodeWidth = 130;
		cboWarehouseID.aaLabel = "Kho mặc định trên chứng từ";
		cboWarehouseID.aaLabelWidth = 0;
		cboWarehouseID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboWarehouseID.BackColor = Color.White;
		cboWarehouseID.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboWarehouseID.ForeColor = Color.FromArgb(64, 64, 64);
		cboWarehouseID.Label = "Kho mặc định trên chứng từ";
		cboWarehouseID.LabelHorizontal = true;
		cboWarehouseID.Location = new Point(22, 286);
		cboWarehouseID.Margin = new Padding(5, 5, 7, 5);
		cboWarehouseID.Name = "cboWarehouseID";
		cboWarehouseID.Size = new Size(294, 49);
		cboWarehouseID.TabIndex = 206;
		txtSLTonToiThieu.aaForeColor = SystemColors.WindowText;
		txtSLTonToiThieu.aaLabelWidth = 187;
		txtSLTonToiThieu.aaTextAlign = HorizontalAlignment.Right;
		txtSLTonToiThieu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtSLTonToiThieu.BackColor = Color.White;
		txtSLTonToiThieu.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtSLTonToiThieu.ForeColor = Color.Black;
		txtSLTonToiThieu.Label = "Số lượng tồn tối thiểu:";
		txtSLTonToiThieu.LabelHorizontal = true;
		txtSLTonToiThieu.Location = new Point(353, 25);
		txtSLTonToiThieu.Name = "txtSLTonToiThieu";
		txtSLTonToiThieu.Size = new Size(187, 50);
		txtSLTonToiThieu.TabIndex = 197;
		txtGiaMua.aaForeColor = SystemColors.WindowText;
		txtGiaMua.aaLabelWidth = 78;
		txtGiaMua.aaTextAlign = HorizontalAlignment.Right;
		txtGiaMua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtGiaMua.BackColor = Color.White;
		txtGiaMua.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtGiaMua.ForeColor = Color.Black;
		txtGiaMua.FormatType = AdaTxtFormat.Number;
		txtGiaMua.Label = "Giá Mua";
		txtGiaMua.LabelHorizontal = true;
		txtGiaMua.Location = new Point(352, 348);
		txtGiaMua.Name = "txtGiaMua";
		txtGiaMua.Size = new Size(187, 46);
		txtGiaMua.TabIndex = 5;
		txtMaHang2.aaForeColor = SystemColors.WindowText;
		txtMaHang2.aaLabelWidth = 65;
		txtMaHang2.aaMultiline = false;
		txtMaHang2.aaTextAlign = HorizontalAlignment.Left;
		txtMaHang2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtMaHang2.BackColor = Color.White;
		txtMaHang2.CharacterCasing = CharacterCasing.Normal;
		txtMaHang2.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtMaHang2.ForeColor = Color.Black;
		txtMaHang2.Label = "Mã phụ";
		txtMaHang2.LabelHorizontal = true;
		txtMaHang2.Location = new Point(22, 76);
		txtMaHang2.MaxLength = 0;
		txtMaHang2.Name = "txtMaHang2";
		txtMaHang2.PasswordChar = '\0';
		txtMaHang2.Size = new Size(294, 50);
		txtMaHang2.TabIndex = 1;
		txtGiaBanSi.aaForeColor = SystemColors.WindowText;
		txtGiaBanSi.aaLabelWidth = 78;
		txtGiaBanSi.aaTextAlign = HorizontalAlignment.Right;
		txtGiaBanSi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtGiaBanSi.BackColor = Color.White;
		txtGiaBanSi.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtGiaBanSi.ForeColor = Color.Black;
		txtGiaBanSi.FormatType = AdaTxtFormat.Number;
		txtGiaBanSi.Label = "Giá bán sỉ";
		txtGiaBanSi.LabelHorizontal = true;
		txtGiaBanSi.Location = new Point(352, 289);
		txtGiaBanSi.Name = "txtGiaBanSi";
		txtGiaBanSi.Size = new Size(187, 46);
		txtGiaBanSi.TabIndex = 5;
		txtSoNgayBH.aaForeColor = SystemColors.WindowText;
		txtSoNgayBH.aaLabelWidth = 324;
		txtSoNgayBH.aaTextAlign = HorizontalAlignment.Right;
		txtSoNgayBH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtSoNgayBH.BackColor = Color.White;
		txtSoNgayBH.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtSoNgayBH.ForeColor = Color.Black;
		txtSoNgayBH.FormatType = AdaTxtFormat.Number;
		txtSoNgayBH.Label = "Số  ngày bảo hành";
		txtSoNgayBH.LabelHorizontal = true;
		txtSoNgayBH.Location = new Point(353, 416);
		txtSoNgayBH.Name = "txtSoNgayBH";
		txtSoNgayBH.Size = new Size(187, 46);
		txtSoNgayBH.TabIndex = 26;
		txtSLTonToiDa.aaForeColor = SystemColors.WindowText;
		txtSLTonToiDa.aaLabelWidth = 186;
		txtSLTonToiDa.aaTextAlign = HorizontalAlignment.Right;
		txtSLTonToiDa.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtSLTonToiDa.BackColor = Color.White;
		txtSLTonToiDa.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtSLTonToiDa.ForeColor = Color.Black;
		txtSLTonToiDa.Label = "Số lượng tồn tối đa:";
		txtSLTonToiDa.LabelHorizontal = true;
		txtSLTonToiDa.Location = new Point(353, 76);
		txtSLTonToiDa.Name = "txtSLTonToiDa";
		txtSLTonToiDa.Size = new Size(187, 50);
		txtSLTonToiDa.TabIndex = 200;
		txtGiaBanLe.aaForeColor = SystemColors.WindowText;
		txtGiaBanLe.aaLabelWidth = 78;
		txtGiaBanLe.aaTextAlign = HorizontalAlignment.Right;
		txtGiaBanLe.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtGiaBanLe.BackColor = Color.White;
		txtGiaBanLe.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtGiaBanLe.ForeColor = Color.Black;
		txtGiaBanLe.FormatType = AdaTxtFormat.Number;
		txtGiaBanLe.Label = "Giá bán lẻ";
		txtGiaBanLe.LabelHorizontal = true;
		txtGiaBanLe.Location = new Point(353, 237);
		txtGiaBanLe.Name = "txtGiaBanLe";
		txtGiaBanLe.Size = new Size(187, 46);
		txtGiaBanLe.TabIndex = 5;
		txtTenHang_V.aaForeColor = SystemColors.WindowText;
		txtTenHang_V.aaLabelWidth = 65;
		txtTenHang_V.aaMultiline = false;
		txtTenHang_V.aaTextAlign = HorizontalAlignment.Left;
		txtTenHang_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtTenHang_V.BackColor = Color.White;
		txtTenHang_V.CharacterCasing = CharacterCasing.Normal;
		txtTenHang_V.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtTenHang_V.ForeColor = Color.Black;
		txtTenHang_V.Label = "Tên hàng:";
		txtTenHang_V.LabelHorizontal = true;
		txtTenHang_V.Location = new Point(21, 128);
		txtTenHang_V.MaxLength = 0;
		txtTenHang_V.Name = "txtTenHang_V";
		txtTenHang_V.PasswordChar = '\0';
		txtTenHang_V.Size = new Size(519, 50);
		txtTenHang_V.TabIndex = 2;
		cboDVT.aaCodeWidth = 130;
		cboDVT.aaLabel = "Đơn vị tính cơ bản";
		cboDVT.aaLabelWidth = 0;
		cboDVT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboDVT.BackColor = Color.White;
		cboDVT.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboDVT.Label = "Đơn vị tính cơ bản";
		cboDVT.LabelHorizontal = true;
		cboDVT.Location = new Point(22, 234);
		cboDVT.Margin = new Padding(5, 5, 7, 5);
		cboDVT.Name = "cboDVT";
		cboDVT.Size = new Size(294, 49);
		cboDVT.TabIndex = 4;
		cboNhomHang.aaCodeWidth = 130;
		cboNhomHang.aaLabel = "Nhóm hàng";
		cboNhomHang.aaLabelWidth = 65;
		cboNhomHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboNhomHang.BackColor = Color.White;
		cboNhomHang.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboNhomHang.Label = "Nhóm hàng";
		cboNhomHang.LabelHorizontal = true;
		cboNhomHang.Location = new Point(21, 183);
		cboNhomHang.Margin = new Padding(5, 5, 7, 5);
		cboNhomHang.Name = "cboNhomHang";
		cboNhomHang.Size = new Size(519, 49);
		cboNhomHang.TabIndex = 3;
		pageDVT.AutoScroll = true;
		pageDVT.Controls.Add(cboGridMaDVT);
		pageDVT.Controls.Add(gDVT);
		pageDVT.Controls.Add(lblHelpDVT);
		pageDVT.HorizontalScrollbar = true;
		pageDVT.HorizontalScrollbarBarColor = true;
		pageDVT.HorizontalScrollbarHighlightOnWheel = false;
		pageDVT.HorizontalScrollbarSize = 10;
		pageDVT.Location = new Point(4, 38);
		pageDVT.Name = "pageDVT";
		pageDVT.Size = new Size(1164, 704);
		pageDVT.TabIndex = 1;
		pageDVT.Text = "     Đơn vị tính     ";
		pageDVT.VerticalScrollbar = true;
		pageDVT.VerticalScrollbarBarColor = true;
		pageDVT.VerticalScrollbarHighlightOnWheel = false;
		pageDVT.VerticalScrollbarSize = 10;
		cboGridMaDVT.aaCodeWidth = 130;
		cboGridMaDVT.aaLabel = "Label1";
		cboGridMaDVT.aaLabelWidth = 0;
		cboGridMaDVT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboGridMaDVT.BackColor = Color.White;
		cboGridMaDVT.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboGridMaDVT.Location = new Point(64, 186);
		cboGridMaDVT.Margin = new Padding(5, 5, 7, 5);
		cboGridMaDVT.Name = "cboGridMaDVT";
		cboGridMaDVT.Size = new Size(396, 25);
		cboGridMaDVT.TabIndex = 207;
		cboGridMaDVT.Visible = false;
		gDVT.aaColNotNull = "MaDVT,HeSoQD";
		gDVT.AllowAddNew = true;
		gDVT.AllowDelete = true;
		gDVT.AllowFiltering = true;
		gDVT.AllowSorting = AllowSortingEnum.MultiColumn;
		gDVT.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		gDVT.AutoClipboard = true;
		gDVT.BackColor = Color.White;
		gDVT.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
		gDVT.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
		gDVT.DragMode = DragModeEnum.AutomaticMove;
		gDVT.DrawMode = DrawModeEnum.OwnerDraw;
		gDVT.EditorText = "";
		gDVT.ExtendLastCol = true;
		gDVT.Font = new Font("Arial", 10f);
		gDVT.ForeColor = Color.Black;
		gDVT.HideGroupedColumns = true;
		gDVT.KeyActionEnter = KeyActionEnum.MoveAcross;
		gDVT.KeyActionTab = KeyActionEnum.MoveAcross;
		gDVT.Location = new Point(0, 22);
		gDVT.Name = "gDVT";
		gDVT.NewRowWatermark = "";
		gDVT.Rows.DefaultSize = 20;
		gDVT.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
		gDVT.SelectionMode = SelectionModeEnum.Row;
		gDVT.ShowCellLabels = true;
		gDVT.ShowFilterIcon = FilterIconVisibility.Always;
		gDVT.ShowSortPosition = ShowSortPositionEnum.Top;
		gDVT.Size = new Size(1168, 602);
		gDVT.StyleInfo = resources.GetString("gDVT.StyleInfo");
		gDVT.TabIndex = 60;
		gDVT.StartEdit += new RowColEventHandler(gDVT_StartEdit);
		lblHelpDVT.AutoSize = true;
		lblHelpDVT.BackColor = Color.White;
		lblHelpDVT.Font = new Font("Arial", 9.75f, FontStyle.Italic, GraphicsUnit.Point, 163);
		lblHelpDVT.ForeColor = Color.Red;
		lblHelpDVT.Location = new Point(115, 3);
		lblHelpDVT.Name = "lblHelpDVT";
		lblHelpDVT.Size = new Size(401, 16);
		lblHelpDVT.TabIndex = 59;
		lblHelpDVT.Tag = "N";
		lblHelpDVT.Text = "Di chuyển con trỏ chuột vào cột Mã DVT dưới lưới => Nhấp để chọn";
		pageMauSize.AutoScroll = true;
		pageMauSize.Controls.Add(pnMore);
		pageMauSize.Controls.Add(g);
		pageMauSize.HorizontalScrollbar = true;
		pageMauSize.HorizontalScrollbarBarColor = true;
		pageMauSize.HorizontalScrollbarHighlightOnWheel = false;
		pageMauSize.HorizontalScrollbarSize = 10;
		pageMauSize.Location = new Point(4, 38);
		pageMauSize.Name = "pageMauSize";
		pageMauSize.Size = new Size(1164, 704);
		pageMauSize.TabIndex = 2;
		pageMauSize.Text = "Màu size";
		pageMauSize.VerticalScrollbar = true;
		pageMauSize.VerticalScrollbarBarColor = true;
		pageMauSize.VerticalScrollbarHighlightOnWheel = false;
		pageMauSize.VerticalScrollbarSize = 10;
		pnMore.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		pnMore.BackColor = Color.White;
		pnMore.Controls.Add(btnDeleteRow);
		pnMore.Controls.Add(btnMauSize);
		pnMore.Location = new Point(1, 4);
		pnMore.Margin = new Padding(0);
		pnMore.Name = "pnMore";
		pnMore.Padding = new Padding(2);
		pnMore.Size = new Size(1165, 31);
		pnMore.TabIndex = 82;
		btnDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnDeleteRow.AutoSize = true;
		btnDeleteRow.ImageAlign = ContentAlignment.MiddleLeft;
		btnDeleteRow.ImageSize = 32;
		btnDeleteRow.Location = new Point(1072, 3);
		btnDeleteRow.Margin = new Padding(10, 1, 3, 1);
		btnDeleteRow.Name = "btnDeleteRow";
		btnDeleteRow.Size = new Size(86, 28);
		btnDeleteRow.TabIndex = 1511;
		btnDeleteRow.Text = "Xóa dòng";
		btnDeleteRow.TextAlign = ContentAlignment.MiddleRight;
		btnDeleteRow.UseSelectable = true;
		btnDeleteRow.UseStyleColors = true;
		btnDeleteRow.Click += new EventHandler(btnDeleteRow_Click);
		btnMauSize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		btnMauSize.AutoSize = true;
		btnMauSize.Image = (Image)resources.GetObject("btnMauSize.Image");
		btnMauSize.ImageAlign = ContentAlignment.MiddleLeft;
		btnMauSize.ImageSize = 24;
		btnMauSize.Location = new Point(949, 2);
		btnMauSize.Margin = new Padding(3, 1, 3, 1);
		btnMauSize.Name = "btnMauSize";
		btnMauSize.NoFocusImage = (Image)resources.GetObject("btnMauSize.NoFocusImage");
		btnMauSize.Size = new Size(112, 28);
		btnMauSize.TabIndex = 82;
		btnMauSize.Tag = "L";
		btnMauSize.Text = "Tạo màu / size";
		btnMauSize.TextAlign = ContentAlignment.MiddleRight;
		btnMauSize.UseSelectable = true;
		btnMauSize.UseStyleColors = true;
		btnMauSize.Click += new EventHandler(btnMauSize_Click);
		g.aaColNotNull = "MaBienThe";
		g.AllowAddNew = true;
		g.AllowDelete = true;
		g.AllowFiltering = true;
		g.AllowSorting = AllowSortingEnum.MultiColumn;
		g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		g.AutoClipboard = true;
		g.BackColor = Color.White;
		g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
		g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
		g.DragMode = DragModeEnum.AutomaticMove;
		g.DrawMode = DrawModeEnum.OwnerDraw;
		g.EditorText = "";
		g.EmptyAsNull = true;
		g.ExtendLastCol = true;
		g.Font = new Font("Arial", 10f);
		g.ForeColor = Color.Black;
		g.HideGroupedColumns = true;
		g.KeyActionEnter = KeyActionEnum.MoveAcross;
		g.KeyActionTab = KeyActionEnum.MoveAcross;
		g.Location = new Point(1, 36);
		g.Name = "g";
		g.NewRowWatermark = "";
		g.Rows.DefaultSize = 20;
		g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
		g.SelectionMode = SelectionModeEnum.RowRange;
		g.ShowCellLabels = true;
		g.ShowFilterIcon = FilterIconVisibility.Always;
		g.ShowSortPosition = ShowSortPositionEnum.Top;
		g.Size = new Size(1167, 594);
		g.StyleInfo = resources.GetString("g.StyleInfo");
		g.TabIndex = 64;
		g.StartEdit += new RowColEventHandler(g_StartEdit);
		g.AfterEdit += new RowColEventHandler(g_AfterEdit);
		pageMaBo.AutoScroll = true;
		pageMaBo.Controls.Add(cboGridMaBo);
		pageMaBo.Controls.Add(gMaBo);
		pageMaBo.Controls.Add(lblHelpMaBo);
		pageMaBo.HorizontalScrollbar = true;
		pageMaBo.HorizontalScrollbarBarColor = true;
		pageMaBo.HorizontalScrollbarHighlightOnWheel = false;
		pageMaBo.HorizontalScrollbarSize = 10;
		pageMaBo.Location = new Point(4, 38);
		pageMaBo.Name = "pageMaBo";
		pageMaBo.Size = new Size(1164, 704);
		pageMaBo.TabIndex = 3;
		pageMaBo.Text = "     Ds mã con     ";
		pageMaBo.VerticalScrollbar = true;
		pageMaBo.VerticalScrollbarBarColor = true;
		pageMaBo.VerticalScrollbarHighlightOnWheel = false;
		pageMaBo.VerticalScrollbarSize = 10;
		cboGridMaBo.aaCodeWidth = 130;
		cboGridMaBo.aaLabel = "Label1";
		cboGridMaBo.aaLabelWidth = 0;
		cboGridMaBo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboGridMaBo.BackColor = Color.White;
		cboGridMaBo.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboGridMaBo.Location = new Point(59, 201);
		cboGridMaBo.Margin = new Padding(5, 5, 7, 5);
		cboGridMaBo.Name = "cboGridMaBo";
		cboGridMaBo.Size = new Size(396, 25);
		cboGridMaBo.TabIndex = 207;
		cboGridMaBo.Visible = false;
		gMaBo.aaColNotNull = "MaHang,MaHangCha";
		gMaBo.AllowAddNew = true;
		gMaBo.AllowDelete = true;
		gMaBo.AllowFiltering = true;
		gMaBo.AllowSorting = AllowSortingEnum.MultiColumn;
		gMaBo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		gMaBo.AutoClipboard = true;
		gMaBo.BackColor = Color.White;
		gMaBo.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
		gMaBo.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
		gMaBo.DragMode = DragModeEnum.AutomaticMove;
		gMaBo.DrawMode = DrawModeEnum.OwnerDraw;
		gMaBo.EditorText = "";
		gMaBo.ExtendLastCol = true;
		gMaBo.Font = new Font("Arial", 10f);
		gMaBo.ForeColor = Color.Black;
		gMaBo.HideGroupedColumns = true;
		gMaBo.KeyActionEnter = KeyActionEnum.MoveAcross;
		gMaBo.KeyActionTab = KeyActionEnum.MoveAcross;
		gMaBo.Location = new Point(4, 23);
		gMaBo.Name = "gMaBo";
		gMaBo.NewRowWatermark = "";
		gMaBo.Rows.DefaultSize = 20;
		gMaBo.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
		gMaBo.SelectionMode = SelectionModeEnum.Row;
		gMaBo.ShowCellLabels = true;
		gMaBo.ShowFilterIcon = FilterIconVisibility.Always;
		gMaBo.ShowSortPosition = ShowSortPositionEnum.Top;
		gMaBo.Size = new Size(1162, 607);
		gMaBo.StyleInfo = resources.GetString("gMaBo.StyleInfo");
		gMaBo.TabIndex = 205;
		gMaBo.StartEdit += new RowColEventHandler(gMaBo_StartEdit);
		lblHelpMaBo.AutoSize = true;
		lblHelpMaBo.BackColor = Color.Transparent;
		lblHelpMaBo.Font = new Font("Arial", 9.75f, FontStyle.Italic);
		lblHelpMaBo.ForeColor = Color.Red;
		lblHelpMaBo.Location = new Point(118, 4);
		lblHelpMaBo.Name = "lblHelpMaBo";
		lblHelpMaBo.Size = new Size(400, 16);
		lblHelpMaBo.TabIndex = 59;
		lblHelpMaBo.Tag = "N";
		lblHelpMaBo.Text = "Danh sách mã con thuộc mã bộ (Số lượng tính trên 1 bộ sản phẩm)";
		cboCachTinhGiaVon.aaCodeWidth = 40;
		cboCachTinhGiaVon.aaLabel = "PP Tính G.V";
		cboCachTinhGiaVon.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboCachTinhGiaVon.BackColor = Color.Transparent;
		cboCachTinhGiaVon.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		cboCachTinhGiaVon.Label = "PP Tính G.V";
		cboCachTinhGiaVon.LabelHorizontal = true;
		cboCachTinhGiaVon.Location = new Point(16, 529);
		cboCachTinhGiaVon.Margin = new Padding(5, 5, 7, 5);
		cboCachTinhGiaVon.Name = "cboCachTinhGiaVon";
		cboCachTinhGiaVon.Size = new Size(212, 50);
		cboCachTinhGiaVon.TabIndex = 197;
		chkMaBo.BackColor = Color.Transparent;
		chkMaBo.Checked = true;
		chkMaBo.CheckState = CheckState.Checked;
		chkMaBo.Cursor = Cursors.Hand;
		chkMaBo.Location = new Point(162, 196);
		chkMaBo.MinimumSize = new Size(40, 22);
		chkMaBo.Name = "chkMaBo";
		chkMaBo.Size = new Size(40, 22);
		chkMaBo.TabIndex = 201;
		chkMaBo.UseVisualStyleBackColor = false;
		chkMaBo.CheckedChanged += new EventHandler(chkMaBo_CheckedChanged);
		pnLeft.Controls.Add(cboCachTinhGiaVon);
		pnLeft.Controls.Add(txtNguoiTao);
		pnLeft.Controls.Add(lblQLVoBia);
		pnLeft.Controls.Add(chkCheckMaVo);
		pnLeft.Controls.Add(lblQLViTriKho);
		pnLeft.Controls.Add(chkCheckViTriKho);
		pnLeft.Controls.Add(lblQLLotDate);
		pnLeft.Controls.Add(chkIsAutoLot);
		pnLeft.Controls.Add(lblSales);
		pnLeft.Controls.Add(lblLaMaBo);
		pnLeft.Controls.Add(chkSales);
		pnLeft.Controls.Add(label1);
		pnLeft.Controls.Add(lblPurchase);
		pnLeft.Controls.Add(chkPurchase);
		pnLeft.Controls.Add(groupLoaiHangHoa);
		pnLeft.Controls.Add(lblTheoDoiTonKhotxt);
		pnLeft.Controls.Add(chkMaBo);
		pnLeft.Controls.Add(lblCoSuDungtxt);
		pnLeft.Controls.Add(chkTinhTonKho);
		pnLeft.Controls.Add(chkSuDung);
		pnLeft.Controls.Add(picItemImage);
		pnLeft.Controls.Add(dtpNgayTao);
		pnLeft.Dock = DockStyle.Right;
		pnLeft.HorizontalScrollbarBarColor = true;
		pnLeft.HorizontalScrollbarHighlightOnWheel = false;
		pnLeft.HorizontalScrollbarSize = 10;
		pnLeft.Location = new Point(1176, 50);
		pnLeft.Name = "pnLeft";
		pnLeft.Size = new Size(239, 746);
		pnLeft.TabIndex = 17;
		pnLeft.VerticalScrollbarBarColor = true;
		pnLeft.VerticalScrollbarHighlightOnWheel = false;
		pnLeft.VerticalScrollbarSize = 10;
		txtNguoiTao.aaForeColor = SystemColors.WindowText;
		txtNguoiTao.aaMultiline = false;
		txtNguoiTao.aaTextAlign = HorizontalAlignment.Left;
		txtNguoiTao.AllowEdit = false;
		txtNguoiTao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		txtNguoiTao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtNguoiTao.BackColor = Color.White;
		txtNguoiTao.CharacterCasing = CharacterCasing.Normal;
		txtNguoiTao.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtNguoiTao.Label = "Người tạo";
		txtNguoiTao.Location = new Point(15, 595);
		txtNguoiTao.MaxLength = 0;
		txtNguoiTao.Name = "txtNguoiTao";
		txtNguoiTao.PasswordChar = '\0';
		txtNguoiTao.Size = new Size(213, 25);
		txtNguoiTao.TabIndex = 210;
		lblQLVoBia.AutoSize = true;
		lblQLVoBia.BackColor = Color.Transparent;
		lblQLVoBia.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblQLVoBia.Location = new Point(11, 317);
		lblQLVoBia.Name = "lblQLVoBia";
		lblQLVoBia.Size = new Size(94, 19);
		lblQLVoBia.TabIndex = 208;
		lblQLVoBia.Text = "Có quản lý vỏ";
		chkCheckMaVo.BackColor = Color.Transparent;
		chkCheckMaVo.Cursor = Cursors.Hand;
		chkCheckMaVo.Location = new Point(161, 318);
		chkCheckMaVo.MinimumSize = new Size(40, 22);
		chkCheckMaVo.Name = "chkCheckMaVo";
		chkCheckMaVo.Size = new Size(40, 22);
		chkCheckMaVo.TabIndex = 207;
		chkCheckMaVo.UseVisualStyleBackColor = false;
		chkCheckMaVo.CheckedChanged += new EventHandler(chkCheckMaVo_CheckedChanged);
		lblQLViTriKho.AutoSize = true;
		lblQLViTriKho.BackColor = Color.Transparent;
		lblQLViTriKho.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblQLViTriKho.Location = new Point(11, 291);
		lblQLViTriKho.Name = "lblQLViTriKho";
		lblQLViTriKho.Size = new Size(120, 19);
		lblQLViTriKho.TabIndex = 206;
		lblQLViTriKho.Text = "Theo dõi vị trí kho";
		chkCheckViTriKho.BackColor = Color.Transparent;
		chkCheckViTriKho.Cursor = Cursors.Hand;
		chkCheckViTriKho.Location = new Point(161, 292);
		chkCheckViTriKho.MinimumSize = new Size(40, 22);
		chkCheckViTriKho.Name = "chkCheckViTriKho";
		chkCheckViTriKho.Size = new Size(40, 22);
		chkCheckViTriKho.TabIndex = 205;
		chkCheckViTriKho.UseVisualStyleBackColor = false;
		lblQLLotDate.AutoSize = true;
		lblQLLotDate.BackColor = Color.Transparent;
		lblQLLotDate.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblQLLotDate.Location = new Point(11, 266);
		lblQLLotDate.Name = "lblQLLotDate";
		lblQLLotDate.Size = new Size(92, 19);
		lblQLLotDate.TabIndex = 204;
		lblQLLotDate.Text = "Số lô tự động";
		chkIsAutoLot.BackColor = Color.Transparent;
		chkIsAutoLot.Cursor = Cursors.Hand;
		chkIsAutoLot.Location = new Point(161, 267);
		chkIsAutoLot.MinimumSize = new Size(40, 22);
		chkIsAutoLot.Name = "chkIsAutoLot";
		chkIsAutoLot.Size = new Size(40, 22);
		chkIsAutoLot.TabIndex = 203;
		chkIsAutoLot.UseVisualStyleBackColor = false;
		lblSales.AutoSize = true;
		lblSales.BackColor = Color.Transparent;
		lblSales.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblSales.Location = new Point(12, 241);
		lblSales.Name = "lblSales";
		lblSales.Size = new Size(32, 19);
		lblSales.TabIndex = 198;
		lblSales.Text = "Bán";
		lblLaMaBo.AutoSize = true;
		lblLaMaBo.BackColor = Color.Transparent;
		lblLaMaBo.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblLaMaBo.Location = new Point(13, 196);
		lblLaMaBo.Name = "lblLaMaBo";
		lblLaMaBo.Size = new Size(66, 19);
		lblLaMaBo.TabIndex = 202;
		lblLaMaBo.Text = "Là mã bộ";
		chkSales.BackColor = Color.Transparent;
		chkSales.Checked = true;
		chkSales.CheckState = CheckState.Checked;
		chkSales.Cursor = Cursors.Hand;
		chkSales.Location = new Point(162, 242);
		chkSales.MinimumSize = new Size(40, 22);
		chkSales.Name = "chkSales";
		chkSales.Size = new Size(40, 22);
		chkSales.TabIndex = 197;
		chkSales.UseVisualStyleBackColor = false;
		label1.BackColor = Color.LightGray;
		label1.Dock = DockStyle.Left;
		label1.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		label1.ForeColor = Color.Blue;
		label1.Location = new Point(0, 0);
		label1.Name = "label1";
		label1.Size = new Size(2, 746);
		label1.TabIndex = 198;
		lblPurchase.AutoSize = true;
		lblPurchase.BackColor = Color.Transparent;
		lblPurchase.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblPurchase.Location = new Point(13, 218);
		lblPurchase.Name = "lblPurchase";
		lblPurchase.Size = new Size(37, 19);
		lblPurchase.TabIndex = 196;
		lblPurchase.Text = "Mua";
		chkPurchase.BackColor = Color.Transparent;
		chkPurchase.Checked = true;
		chkPurchase.CheckState = CheckState.Checked;
		chkPurchase.Cursor = Cursors.Hand;
		chkPurchase.Location = new Point(162, 219);
		chkPurchase.MinimumSize = new Size(40, 22);
		chkPurchase.Name = "chkPurchase";
		chkPurchase.Size = new Size(40, 22);
		chkPurchase.TabIndex = 195;
		chkPurchase.UseVisualStyleBackColor = false;
		groupLoaiHangHoa.BackColor = Color.Transparent;
		groupLoaiHangHoa.Controls.Add(chkIsTP);
		groupLoaiHangHoa.Controls.Add(chkIsDV);
		groupLoaiHangHoa.Controls.Add(chkIsMaVo);
		groupLoaiHangHoa.Controls.Add(chkIsNVL);
		groupLoaiHangHoa.Controls.Add(chkIsVatTu);
		groupLoaiHangHoa.Font = new Font("Segoe UI", 10f);
		groupLoaiHangHoa.Location = new Point(12, 350);
		groupLoaiHangHoa.Name = "groupLoaiHangHoa";
		groupLoaiHangHoa.Size = new Size(216, 157);
		groupLoaiHangHoa.TabIndex = 195;
		groupLoaiHangHoa.TabStop = false;
		groupLoaiHangHoa.Tag = "s";
		groupLoaiHangHoa.Text = "Loại hàng hóa";
		chkIsTP.aaLabel = "Là thành phẩm";
		chkIsTP.AutoSize = true;
		chkIsTP.BackColor = Color.Transparent;
		chkIsTP.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkIsTP.Label = "Là thành phẩm";
		chkIsTP.Location = new Point(7, 133);
		chkIsTP.Margin = new Padding(4);
		chkIsTP.Name = "chkIsTP";
		chkIsTP.Size = new Size(113, 20);
		chkIsTP.TabIndex = 15;
		chkIsTP.Text = "Là thành phẩm";
		chkIsTP.UseCustomBackColor = true;
		chkIsTP.UseCustomForeColor = true;
		chkIsTP.UseSelectable = true;
		chkIsTP.UseStyleColors = true;
		chkIsTP.UseVisualStyleBackColor = false;
		chkIsDV.aaLabel = "Là mặt hàng dịch vụ";
		chkIsDV.AutoSize = true;
		chkIsDV.BackColor = Color.Transparent;
		chkIsDV.Checked = true;
		chkIsDV.CheckState = CheckState.Checked;
		chkIsDV.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkIsDV.Label = "Là mặt hàng dịch vụ";
		chkIsDV.Location = new Point(7, 107);
		chkIsDV.Margin = new Padding(4);
		chkIsDV.Name = "chkIsDV";
		chkIsDV.Size = new Size(144, 20);
		chkIsDV.TabIndex = 14;
		chkIsDV.Text = "Là mặt hàng dịch vụ";
		chkIsDV.UseCustomBackColor = true;
		chkIsDV.UseCustomForeColor = true;
		chkIsDV.UseSelectable = true;
		chkIsDV.UseStyleColors = true;
		chkIsDV.UseVisualStyleBackColor = false;
		chkIsMaVo.aaLabel = "Là mã vỏ";
		chkIsMaVo.AutoSize = true;
		chkIsMaVo.BackColor = Color.Transparent;
		chkIsMaVo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkIsMaVo.Label = "Là mã vỏ";
		chkIsMaVo.Location = new Point(7, 79);
		chkIsMaVo.Margin = new Padding(4);
		chkIsMaVo.Name = "chkIsMaVo";
		chkIsMaVo.Size = new Size(81, 20);
		chkIsMaVo.TabIndex = 13;
		chkIsMaVo.Text = "Là mã vỏ";
		chkIsMaVo.UseCustomBackColor = true;
		chkIsMaVo.UseCustomForeColor = true;
		chkIsMaVo.UseSelectable = true;
		chkIsMaVo.UseStyleColors = true;
		chkIsMaVo.UseVisualStyleBackColor = false;
		chkIsNVL.aaLabel = "Nguyên vật liệu";
		chkIsNVL.AutoSize = true;
		chkIsNVL.BackColor = Color.Transparent;
		chkIsNVL.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkIsNVL.Label = "Nguyên vật liệu";
		chkIsNVL.Location = new Point(7, 53);
		chkIsNVL.Margin = new Padding(4);
		chkIsNVL.Name = "chkIsNVL";
		chkIsNVL.Size = new Size(118, 20);
		chkIsNVL.TabIndex = 12;
		chkIsNVL.Text = "Nguyên vật liệu";
		chkIsNVL.UseCustomBackColor = true;
		chkIsNVL.UseCustomForeColor = true;
		chkIsNVL.UseSelectable = true;
		chkIsNVL.UseStyleColors = true;
		chkIsNVL.UseVisualStyleBackColor = false;
		chkIsVatTu.aaLabel = "Vật tư";
		chkIsVatTu.AutoSize = true;
		chkIsVatTu.BackColor = Color.Transparent;
		chkIsVatTu.Checked = true;
		chkIsVatTu.CheckState = CheckState.Checked;
		chkIsVatTu.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkIsVatTu.Label = "Vật tư";
		chkIsVatTu.Location = new Point(7, 25);
		chkIsVatTu.Margin = new Padding(4);
		chkIsVatTu.Name = "chkIsVatTu";
		chkIsVatTu.Size = new Size(59, 20);
		chkIsVatTu.TabIndex = 11;
		chkIsVatTu.Text = "Vật tư";
		chkIsVatTu.UseCustomBackColor = true;
		chkIsVatTu.UseCustomForeColor = true;
		chkIsVatTu.UseSelectable = true;
		chkIsVatTu.UseStyleColors = true;
		chkIsVatTu.UseVisualStyleBackColor = false;
		lblTheoDoiTonKhotxt.AutoSize = true;
		lblTheoDoiTonKhotxt.BackColor = Color.Transparent;
		lblTheoDoiTonKhotxt.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblTheoDoiTonKhotxt.Location = new Point(12, 174);
		lblTheoDoiTonKhotxt.Name = "lblTheoDoiTonKhotxt";
		lblTheoDoiTonKhotxt.Size = new Size(114, 19);
		lblTheoDoiTonKhotxt.TabIndex = 194;
		lblTheoDoiTonKhotxt.Text = "Theo dõi tồn kho";
		lblCoSuDungtxt.AutoSize = true;
		lblCoSuDungtxt.BackColor = Color.Transparent;
		lblCoSuDungtxt.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
		lblCoSuDungtxt.Location = new Point(12, 149);
		lblCoSuDungtxt.Name = "lblCoSuDungtxt";
		lblCoSuDungtxt.Size = new Size(80, 19);
		lblCoSuDungtxt.TabIndex = 194;
		lblCoSuDungtxt.Text = "Có sử dụng";
		chkTinhTonKho.Checked = true;
		chkTinhTonKho.CheckState = CheckState.Checked;
		chkTinhTonKho.Cursor = Cursors.Hand;
		chkTinhTonKho.Location = new Point(162, 173);
		chkTinhTonKho.MinimumSize = new Size(40, 22);
		chkTinhTonKho.Name = "chkTinhTonKho";
		chkTinhTonKho.Size = new Size(40, 22);
		chkTinhTonKho.TabIndex = 8;
		chkSuDung.BackColor = Color.Transparent;
		chkSuDung.Checked = true;
		chkSuDung.CheckState = CheckState.Checked;
		chkSuDung.Cursor = Cursors.Hand;
		chkSuDung.Location = new Point(162, 150);
		chkSuDung.MinimumSize = new Size(40, 22);
		chkSuDung.Name = "chkSuDung";
		chkSuDung.Size = new Size(40, 22);
		chkSuDung.TabIndex = 7;
		chkSuDung.UseVisualStyleBackColor = false;
		picItemImage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		picItemImage.BackColor = Color.White;
		picItemImage.Image = Resources.NoImages;
		picItemImage.Location = new Point(7, 7);
		picItemImage.Name = "picItemImage";
		picItemImage.Size = new Size(226, 136);
		picItemImage.SizeMode = PictureBoxSizeMode.StretchImage;
		picItemImage.TabIndex = 190;
		picItemImage.TabStop = false;
		picItemImage.Tag = "ImagePath";
		picItemImage.Click += new EventHandler(picItemImage_Click);
		dtpNgayTao.AllowEdit = false;
		dtpNgayTao.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		dtpNgayTao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		dtpNgayTao.BackColor = Color.White;
		dtpNgayTao.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		dtpNgayTao.Label = "Ngày tạo";
		dtpNgayTao.Location = new Point(13, 628);
		dtpNgayTao.Margin = new Padding(4);
		dtpNgayTao.Name = "dtpNgayTao";
		dtpNgayTao.Size = new Size(216, 28);
		dtpNgayTao.TabIndex = 196;
		dtpNgayTao.UseCustomBackColor = false;
		AutoScaleMode = AutoScaleMode.None;
		ClientSize = new Size(1415, 796);
		Controls.Add(pnLeft);
		Controls.Add(tabMain);
		Name = "S00F_HangHoa";
		Text = "Hàng Hóa";
		FormClosing += new FormClosingEventHandler(S00F_HangHoa_FormClosing);
		Controls.SetChildIndex(tabMain, 0);
		Controls.SetChildIndex(pnLeft, 0);
		Controls.SetChildIndex(btnF4, 0);
		Controls.SetChildIndex(btnESC, 0);
		Controls.SetChildIndex(btnF3, 0);
		Controls.SetChildIndex(btnF2, 0);
		Controls.SetChildIndex(btnF5, 0);
		Controls.SetChildIndex(btnRefresh, 0);
		Controls.SetChildIndex(lblLineHeader, 0);
		tabMain.ResumeLayout(false);
		pageInfo.ResumeLayout(false);
		grpBoSung.ResumeLayout(false);
		grpChung.ResumeLayout(false);
		pageDVT.ResumeLayout(false);
		pageDVT.PerformLayout();
		((ISupportInitialize)gDVT).EndInit();
		pageMauSize.ResumeLayout(false);
		pnMore.ResumeLayout(false);
		pnMore.PerformLayout();
		((ISupportInitialize)g).EndInit();
		pageMaBo.ResumeLayout(false);
		pageMaBo.PerformLayout();
		((ISupportInitialize)gMaBo).EndInit();
		pnLeft.ResumeLayout(false);
		pnLeft.PerformLayout();
		groupLoaiHangHoa.ResumeLayout(false);
		groupLoaiHangHoa.PerformLayout();
		((ISupportInitialize)picItemImage).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
