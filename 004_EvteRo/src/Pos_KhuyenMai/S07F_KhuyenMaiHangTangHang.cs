/*
 * This form edits a promotion in which buying goods earns gifted goods. It holds a header table
 * (dtInfo) and an item table (Entity.dtItem), and the item table is shown in grid g. The
 * constructor records ID1 and registers delegates that fetch the header and items by ID1. Each
 * mode method reloads the items through LoadItems. The quick-pick button and the Excel import both
 * append rows to that same item table. BeforeSave validates the form, and Save stamps keys and
 * writes both tables through one DbExecutor. F5 flags the header and detail rows as cancelled
 * instead of deleting them.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using static PrineVo.Views;
using DorvoTix;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_KhuyenMai;
using C1.Win.C1FlexGrid;
using MetroFramework;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai;

[MenuForm("lblS603_KMTangHang")]
public class S07F_KhuyenMaiHangTangHang : SydaraFormEdit, IFormAddTap
{
	private IContainer components = null;

	private SydaraTextBox txtID1;

	private DateEditor dtpNgayBatDau;

	private SydaraTextBox txtTenKM_V;

	private DateEditor dtpNgayKetThuc;

	private SydaraTextBox txtID2;

	private SydaraTextBox txtGhiChu;

	private SydaraComboBox cboMaNVLap;

	private AdaCheckBox chkKetThuc;

	private AdaGrid g;

	private SydaraNumber txtNhomKM;

	private SydaraComboBox cboMaHang;

	private AdaCheckBox chkHangKM;

	private Panel panImport;

	private SydaraComboBox cboSheet;

	private SydaraTextBox txtDocTuViTri;

	private Button btnThucHien;

	private Button btnBrowse;

	private SydaraTextBox txtDuongDan;

	private GroupBox grpLeft;

	private GroupBox grpRight;

	private MetroButton btnImport;

	private MetroButton btnChonNhanh;

	private SydaraComboBox cboApDungKM;

	public S07F_KhuyenMaiHangTangHang()
		: this("")
	{
	}

	public S07F_KhuyenMaiHangTangHang(string ID1)
	{
		// ID1 is set before the mode is chosen, because an empty ID1 is what selects New mode
		// rather than ReadOnly.
		base.Entity.ID1 = ID1;
		base.Entity.Counter = ModCounter.KMTangHang;
		InitializeComponent();
		base.Mode = (string.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.ReadOnly);
		// The delegates read Entity.ID1 when they run, not when they are created, so they load
		// whatever ID1 the entity holds at that moment.
		base.Entity.LoadInfoAction = delegate
		{
			base.dtInfo = Db.FetchTable("S07S_GetDataInfo_KhuyenMai", new object[3] { "@ID1", SqlDbType.NVarChar, base.Entity.ID1 });
		};
		base.Entity.LoadItemAction = delegate
		{
			base.Entity.dtItem = Db.FetchTable("S07S_GetDataItem_KhuyenMaiTangHang", new object[6] { "@ID1", SqlDbType.NVarChar, base.Entity.ID1, "@lang", SqlDbType.NVarChar, base.lg });
		};
	}

	/// <summary>
	/// Calls the same procedure as LoadItemAction, binds the result to the grid with redraw
	/// suspended, and then makes it Entity.dtItem. This means later quick-pick and import rows land
	/// in the table the grid displays.
	/// </summary>
	private void LoadItems()
	{
		DataTable dataTable = Db.FetchTable("S07S_GetDataItem_KhuyenMaiTangHang", new object[6] { "@ID1", SqlDbType.NVarChar, base.Entity.ID1, "@lang", SqlDbType.NVarChar, base.lg });
		g.Redraw = false;
		g.DataSource = dataTable;
		g.SetFormatGrid();
		base.Entity.dtItem = dataTable;
		g.Redraw = true;
	}

	private void S07F_KhuyenMaiHangTangHang_Load(object sender, EventArgs e)
	{
		// This is the default Excel start cell; btnThucHien appends the sheet's last row to it,
		// giving for example "5:120".
		txtDocTuViTri.Text = "5";
	}

	protected override bool BeforeSave()
	{
		// Runs before validation, so the item-count check in CheckDataBeforeSave counts only the
		// rows left after the grid's cleanup.
		g.aaDeleteRowNull();
		string text = CheckDataBeforeSave();
		if (!string.IsNullOrEmpty(text))
		{
			Msg.Warning(text);
			return false;
		}
		return base.BeforeSave();
	}

	protected override string OnGetGridName()
	{
		return g.Options.GridName;
	}

	protected override void btnF5_Click(object sender, EventArgs e)
	{
		if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No)
		{
			return;
		}
		try
		{
			string ID = txtID1.Text;
			// Both updates run inside one ExecTranError call. On an exception, DeleteError shows
			// it and the form stays open.
			Db.ExecTranError(delegate(DbExecutor db)
			{
				db.ExecNonQuery("Update S07T_KhuyenMai_TangHang set Huy = 1 where ID1=@ID1", new object[3] { "@ID1", SqlDbType.NVarChar, ID });
				db.ExecNonQuery("Update S07T_KhuyenMai set Huy = 1 where ID1=@ID1", new object[3] { "@ID1", SqlDbType.NVarChar, ID });
			});
			Msg.DeleteOk();
			Close();
		}
		catch (Exception er)
		{
			Msg.DeleteError(er);
		}
	}

	private void btnChonNhanh_Click(object sender, EventArgs e)
	{
		if (txtNhomKM.IsEmpty)
		{
			Msg.Warning("Nhóm khuyến mãi không được bỏ trống.");
			txtNhomKM.Focus();
			return;
		}
		if (cboMaHang.IsEmpty)
		{
			Msg.Warning("Mã hàng không được bỏ trống.");
			cboMaHang.Focus();
			return;
		}
		// If a row with the same item, group and promo flag already exists, the method returns
		// silently. The bool is interpolated as True or False, which DataTable.Select accepts,
		// e.g. "MaHang = 'A01' and NhomKM = 1 and Kmai = True".
		DataRow[] array = base.Entity.dtItem.Select($"MaHang = '{cboMaHang.SelectedValue}' and NhomKM = {txtNhomKM.NumValue}\r\n                         and Kmai = {chkHangKM.Checked}");
		if (array.Length != 0)
		{
			return;
		}
		DataRow dataRow = base.Entity.dtItem.NewRow();
		dataRow["NhomKM"] = txtNhomKM.NumValue;
		dataRow["MaHang"] = cboMaHang.SelectedValue;
		dataRow["TenHang"] = cboMaHang.aaValueName;
		// Quick-picked rows always start with a quantity of 1.
		dataRow["SoLuong"] = 1;
		dataRow["KMai"] = chkHangKM.Checked;
		base.Entity.dtItem.Rows.Add(dataRow);
		g.AllowMerging = AllowMergingEnum.RestrictCols;
		ColumnCollection cols = g.Cols;
		int num = cols.Fixed;
		int count = cols.Count;
		// Merging is re-enabled on every non-fixed column, from Cols.Fixed to Count-1, after each
		// added row.
		for (int i = num; i <= checked(count - 1); i = checked(i + 1))
		{
			cols[i].AllowMerging = true;
		}
	}

	private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			// Pressing Enter in the note field jumps into the first data cell of the grid.
			g.StartEditing(g.Rows.Fixed, g.Cols.Fixed, '\0');
		}
	}

	protected override void Setupform()
	{
		cboApDungKM.WithFetchTable(() => SysList.GetList_ApDungKM());
		cboApDungKM.aaInsertRowNull = true;
		cboMaHang.LookupKey = typeof(LookupHangHoa);
	}

	protected override void SetEnableControl(bool IsEnable)
	{
		g.AllowEditing = IsEnable;
		g.AllowDelete = IsEnable;
		// New rows cannot be typed into the grid, so they come only from quick pick or import.
		g.AllowAddNew = false;
	}

	protected override void FormatGrid()
	{
		g.SetFormatGrid();
	}

	protected override void Save(DbExecutor db)
	{
		GetDataForSave();
		db.UpdateTable("select * from S07T_KhuyenMai", base.dtInfo);
		db.UpdateTable("Select * from S07T_KhuyenMai_TangHang", base.Entity.dtItem);
	}

	private void GetDataForSave()
	{
		// The header is always saved as not cancelled with type KMTangHang. This assumes dtInfo
		// already holds row 0.
		base.dtInfo.Rows[0]["Huy"] = 0;
		base.dtInfo.Rows[0]["LoaiKMai"] = "KMTangHang";
		foreach (DataRow row in base.Entity.dtItem.Rows)
		{
			// Only rows that DataUtil.CanAccess accepts get the header keys and Huy = 0; other
			// rows are written unchanged.
			if (DataUtil.CanAccess(row))
			{
				row["ID1"] = base.Entity.ID1;
				row["ID2"] = base.Entity.ID2;
				row["Huy"] = 0;
			}
		}
	}

	/// <summary>
	/// All messages are collected, but num keeps only the first failing field for focus. For
	/// example, an empty ID2 and an empty name give two messages and focus goes to txtID2. An empty
	/// grid adds a message but moves no focus.
	/// </summary>
	private string CheckDataBeforeSave()
	{
		string text = "";
		int num = 0;
		if (txtID2.IsEmpty)
		{
			text += "Chưa nhập mã khuyến mãi.\r\n";
			if (num == 0)
			{
				num = 1;
			}
		}
		string text2 = "";
		if (!txtID2.IsValidNhapMa(ref text2))
		{
			text = text + "Mã khuyến mãi " + text2 + "\r\n";
			if (num == 0)
			{
				num = 1;
			}
		}
		if (txtTenKM_V.IsEmpty)
		{
			text += "Chưa nhập tên khuyến mãi.\r\n";
			if (num == 0)
			{
				num = 2;
			}
		}
		if (base.Entity.dtItem.Rows.Count == 0)
		{
			text += "Lưới dữ liệu không có chi tiết.\r\n";
		}
		switch (num)
		{
		case 1:
			txtID2.Focus();
			break;
		case 2:
			txtTenKM_V.Focus();
			break;
		}
		return text;
	}

	protected override void NewMode()
	{
		LoadItems();
		txtTenKM_V.Focus();
		cboMaNVLap.SelectedValue = CurrentUser.EmpID;
	}

	protected override void ReadOnlyMode()
	{
		LoadItems();
		// The promotion code cannot be edited once the record exists; EditMode applies the same
		// lock.
		txtID2.AllowEdit = false;
	}

	protected override void EditMode()
	{
		LoadItems();
		SetEnableControl(IsEnable: true);
		txtID2.AllowEdit = false;
		txtTenKM_V.Focus();
	}

	private void S07F_KhuyenMaiHangTangHang_FormClosing(object sender, FormClosingEventArgs e)
	{
	}

	private void btnBrowse_Click(object sender, EventArgs e)
	{
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.FilterIndex = 1;
		dialog.Filter = "File Excel Excel|*.xls";
		dialog.DefaultExt = "xls";
		dialog.RestoreDirectory = true;
		if (dialog.ShowDialog() == DialogResult.OK)
		{
			txtDuongDan.Text = dialog.FileName;
		}
		// If the dialog is cancelled, sheets are still reloaded from any path chosen earlier.
		if (txtDuongDan.Text.Trim().Length == 0)
		{
			return;
		}
		cboSheet.DataSource = ExcelParser.GetDSSheetExcel(txtDuongDan.Text).Tables[0];
	}

	private void btnImportDuLieu_Click(object sender, EventArgs e)
	{
		panImport.Visible = !panImport.Visible;
	}

	private void panImport_MouseDown(object sender, MouseEventArgs e)
	{
	}

	private void panImport_MouseMove(object sender, MouseEventArgs e)
	{
	}

	private void panImport_MouseUp(object sender, MouseEventArgs e)
	{
	}

	private void grpLeft_Enter(object sender, EventArgs e)
	{
		panImport.Visible = !panImport.Visible;
	}

	private void btnThucHien_Click(object sender, EventArgs e)
	{
		if (cboSheet.SelectedValue.ToString().Trim().Length == 0)
		{
			Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
			return;
		}
		if (txtDocTuViTri.Text.Trim().Length == 0)
		{
			Msg.Warning("Bạn chưa chọn vùng excel cần import.");
			return;
		}
		// The product master is loaded once, with codes trimmed and uppercased, so each sheet code
		// can match either MaHang or MaHang2 regardless of case or spaces.
		DataTable hangHoa = Db.QueryReturnTable("Select MaHang = upper(ltrim(rtrim(MaHang))), MaHang2 = upper(ltrim(rtrim(MaHang2))),TenHang_V,DVT = Upper(ltrim(rtrim(DVT))) from S00T_HangHoa where isnull(SuDung,0) = 1 order by upper(ltrim(rtrim(MaHang)))");
		string fileName = txtDuongDan.Text;
		string sheetName = cboSheet.SelectedValue;
		int lastRow = ExcelParser.GetLastRow(fileName, sheetName);
		string text = txtDocTuViTri.Text + ":" + lastRow;
		DataSet sheetData = ExcelParser.GetSheetData(fileName, sheetName, text);
		DataTable dataTable = sheetData.Tables[0];
		string text2 = "";
		foreach (DataRow row in dataTable.Rows)
		{
			string filterExpression = $"MaHang = '{row["MaHang"].ToString().Trim().ToUpper()}' or MaHang2 = '{row["MaHang"].ToString().Trim().ToUpper()}'";
			DataRow[] array = hangHoa.Select(filterExpression);
			// Unknown codes are collected for one warning and their rows are skipped. Matched rows
			// take the code, barcode and unit from the master, and the name, quantity and note
			// from the sheet.
			if (array.Length == 0)
			{
				text2 = text2 + row["MaHang"]?.ToString() + " , ";
				continue;
			}
			DataRow dataRow = base.Entity.dtItem.NewRow();
			dataRow["ID1"] = txtID1.Text;
			dataRow["NhomKM"] = row["NhomKM"];
			dataRow["MaHang"] = array[0]["MaHang"];
			dataRow["BarCode"] = array[0]["MaHang2"];
			dataRow["TenHang"] = row["TenHang"];
			dataRow["DVT"] = array[0]["DVT"];
			dataRow["SoLuong"] = row["SoLuong"];
			string kMai = Convert.ToString(row["KMai"]);
			// Only "true" or "1" in any case gives true; a blank or any other text, such as "x",
			// gives false.
			dataRow["KMai"] = !string.IsNullOrEmpty(kMai) && (kMai.ToLower().Equals("true") || kMai.ToLower().Equals("1"));
			dataRow["GhiChu"] = row["GhiChu"];
			dataRow["Huy"] = 0;
			base.Entity.dtItem.Rows.Add(dataRow);
		}
		if (!string.IsNullOrEmpty(text2))
		{
			Msg.Warning("Vui lòng kiểm tra lại Mã hàng sau: " + text2);
		}
		// The panel closes after the import even when some codes were reported as unknown.
		panImport.Visible = false;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds and places every control. The import panel starts hidden, and the grid declares
	/// NhomKM and MaHang as columns that must not be null.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(S07F_KhuyenMaiHangTangHang));
		txtID1 = new SydaraTextBox();
		txtGhiChu = new SydaraTextBox();
		txtTenKM_V = new SydaraTextBox();
		cboMaNVLap = new SydaraComboBox();
		dtpNgayBatDau = new DateEditor();
		chkKetThuc = new AdaCheckBox();
		txtID2 = new SydaraTextBox();
		dtpNgayKetThuc = new DateEditor();
		g = new AdaGrid();
		txtNhomKM = new SydaraNumber();
		chkHangKM = new AdaCheckBox();
		cboMaHang = new SydaraComboBox();
		panImport = new Panel();
		cboSheet = new SydaraComboBox();
		txtDocTuViTri = new SydaraTextBox();
		btnThucHien = new Button();
		btnBrowse = new Button();
		txtDuongDan = new SydaraTextBox();
		grpLeft = new GroupBox();
		grpRight = new GroupBox();
		btnChonNhanh = new MetroButton();
		btnImport = new MetroButton();
		cboApDungKM = new SydaraComboBox();
		((ISupportInitialize)g).BeginInit();
		panImport.SuspendLayout();
		grpLeft.SuspendLayout();
		grpRight.SuspendLayout();
		SuspendLayout();
		btnF4.Location = new Point(980, 6);
		btnESC.Location = new Point(1074, 6);
		btnF3.Location = new Point(651, 6);
		btnF2.Location = new Point(790, 6);
		btnF5.Location = new Point(886, 6);
		btnRefresh.Location = new Point(476, 6);
		lblLineHeader.Size = new Size(1148, 1);
		txtID1.aaForeColor = SystemColors.WindowText;
		txtID1.aaLabelWidth = 90;
		txtID1.AllowEdit = true;
		txtID1.aaTextAlign = HorizontalAlignment.Left;
		txtID1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtID1.BackColor = Color.White;
		txtID1.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtID1.Label = "Mã phiếu(ẩn)";
		txtID1.Location = new Point(133, 233);
		txtID1.Name = "txtID1";
		txtID1.AllowEdit = true;
		txtID1.Size = new Size(198, 24);
		txtID1.TabIndex = 164;
		txtID1.TabStop = false;
		txtID1.Tag = "l";
		txtID1.Visible = false;
		txtGhiChu.aaForeColor = SystemColors.WindowText;
		txtGhiChu.aaLabelWidth = 75;
		txtGhiChu.AllowEdit = true;
		txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
		txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtGhiChu.BackColor = Color.White;
		txtGhiChu.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtGhiChu.Label = "Diễn giải";
		txtGhiChu.Location = new Point(30, 71);
		txtGhiChu.Name = "txtGhiChu";
		txtGhiChu.AllowEdit = true;
		txtGhiChu.Size = new Size(467, 24);
		txtGhiChu.TabIndex = 1;
		txtGhiChu.aaKeyDown += new aaKeyDownHandler(txtGhiChu_aaKeyDown);
		txtTenKM_V.aaForeColor = SystemColors.WindowText;
		txtTenKM_V.aaLabelWidth = 90;
		txtTenKM_V.AllowEdit = true;
		txtTenKM_V.aaTextAlign = HorizontalAlignment.Left;
		txtTenKM_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtTenKM_V.BackColor = Color.White;
		txtTenKM_V.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtTenKM_V.Label = "Tên K.Mãi";
		txtTenKM_V.Location = new Point(15, 46);
		txtTenKM_V.Name = "txtTenKM_V";
		txtTenKM_V.AllowEdit = true;
		txtTenKM_V.Size = new Size(482, 24);
		txtTenKM_V.TabIndex = 1;
		cboMaNVLap.aaCodeWidth = 100;
		cboMaNVLap.aaLabelWidth = 75;
		cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMaNVLap.Enabled = false;
		cboMaNVLap.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
		cboMaNVLap.Label = "NV lập";
		cboMaNVLap.Location = new Point(29, 20);
		cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
		cboMaNVLap.Name = "cboMaNVLap";
		cboMaNVLap.Size = new Size(468, 25);
		cboMaNVLap.TabIndex = 0;
		dtpNgayBatDau.aaLabelWidth = 120;
		dtpNgayBatDau.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		dtpNgayBatDau.BackColor = Color.White;
		dtpNgayBatDau.Label = "Ngày bắt đầu";
		dtpNgayBatDau.Location = new Point(6, 46);
		dtpNgayBatDau.Name = "dtpNgayBatDau";
		dtpNgayBatDau.AllowEdit = true;
		dtpNgayBatDau.Size = new Size(252, 24);
		dtpNgayBatDau.TabIndex = 2;
		dtpNgayBatDau.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
		chkKetThuc.AutoSize = true;
		chkKetThuc.BackColor = Color.White;
		chkKetThuc.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkKetThuc.Location = new Point(422, 128);
		chkKetThuc.Margin = new Padding(4);
		chkKetThuc.Name = "chkKetThuc";
		chkKetThuc.Size = new Size(73, 20);
		chkKetThuc.TabIndex = 2;
		chkKetThuc.Text = "Kết thúc";
		chkKetThuc.UseCustomBackColor = false;
		chkKetThuc.UseCustomForeColor = false;
		chkKetThuc.UseSelectable = false;
		chkKetThuc.UseStyleColors = false;
		chkKetThuc.UseVisualStyleBackColor = false;
		txtID2.aaForeColor = SystemColors.WindowText;
		txtID2.aaLabelWidth = 120;
		txtID2.AllowEdit = true;
		txtID2.aaTextAlign = HorizontalAlignment.Left;
		txtID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtID2.BackColor = Color.White;
		txtID2.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtID2.Label = "Mã K.Mãi";
		txtID2.Location = new Point(6, 21);
		txtID2.Name = "txtID2";
		txtID2.AllowEdit = true;
		txtID2.Size = new Size(482, 24);
		txtID2.TabIndex = 0;
		dtpNgayKetThuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		dtpNgayKetThuc.BackColor = Color.White;
		dtpNgayKetThuc.Label = "Đến ngày";
		dtpNgayKetThuc.Location = new Point(274, 46);
		dtpNgayKetThuc.Name = "dtpNgayKetThuc";
		dtpNgayKetThuc.AllowEdit = true;
		dtpNgayKetThuc.Size = new Size(214, 24);
		dtpNgayKetThuc.TabIndex = 3;
		dtpNgayKetThuc.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
		g.aaColNotNull = "NhomKM,MaHang";
		g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		g.AutoClipboard = true;
		g.BackColor = Color.White;
		g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
		g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
		g.DragMode = DragModeEnum.AutomaticCopy;
		g.EditorText = "";
		g.ExtendLastCol = true;
		g.Font = new Font("Arial", 10f);
		g.KeyActionEnter = KeyActionEnum.MoveAcross;
		g.KeyActionTab = KeyActionEnum.MoveAcross;
		g.Location = new Point(2, 221);
		g.Name = "g";
		g.Rows.DefaultSize = 20;
		g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.ScrollByRowColumn;
		g.SelectionMode = SelectionModeEnum.CellRange;
		g.ShowCellLabels = true;
		g.Size = new Size(1140, 326);
		g.TabIndex = 2;
		txtNhomKM.aaForeColor = SystemColors.WindowText;
		txtNhomKM.aaLabelWidth = 170;
		txtNhomKM.AllowEdit = true;
		txtNhomKM.aaTextAlign = HorizontalAlignment.Right;
		txtNhomKM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtNhomKM.BackColor = Color.White;
		txtNhomKM.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtNhomKM.IntValue = 1;
		txtNhomKM.Label = "Thứ tự nhóm Khuyến mãi";
		txtNhomKM.Location = new Point(31, 102);
		txtNhomKM.Name = "txtNhomKM";
		txtNhomKM.NumValue = 1.0;
		txtNhomKM.AllowEdit = true;
		txtNhomKM.Size = new Size(320, 24);
		txtNhomKM.TabIndex = 0;
		txtNhomKM.Tag = "N";
		chkHangKM.AutoSize = true;
		chkHangKM.BackColor = Color.White;
		chkHangKM.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		chkHangKM.Location = new Point(366, 106);
		chkHangKM.Margin = new Padding(4);
		chkHangKM.Name = "chkHangKM";
		chkHangKM.Size = new Size(131, 20);
		chkHangKM.TabIndex = 1;
		chkHangKM.Tag = "N";
		chkHangKM.Text = "Hàng khuyến mãi";
		chkHangKM.UseCustomBackColor = false;
		chkHangKM.UseCustomForeColor = false;
		chkHangKM.UseSelectable = false;
		chkHangKM.UseStyleColors = false;
		chkHangKM.UseVisualStyleBackColor = false;
		cboMaHang.aaCodeWidth = 100;
		cboMaHang.aaLabelWidth = 75;
		cboMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboMaHang.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
		cboMaHang.Label = "Hàng hóa";
		cboMaHang.Location = new Point(27, 129);
		cboMaHang.Margin = new Padding(5, 5, 7, 5);
		cboMaHang.Name = "cboMaHang";
		cboMaHang.Size = new Size(470, 25);
		cboMaHang.TabIndex = 2;
		cboMaHang.Tag = "N";
		panImport.BorderStyle = BorderStyle.FixedSingle;
		panImport.Controls.Add(cboSheet);
		panImport.Controls.Add(txtDocTuViTri);
		panImport.Controls.Add(btnThucHien);
		panImport.Controls.Add(btnBrowse);
		panImport.Controls.Add(txtDuongDan);
		panImport.Location = new Point(472, 277);
		panImport.Name = "panImport";
		panImport.Size = new Size(483, 96);
		panImport.TabIndex = 167;
		panImport.Visible = false;
		panImport.MouseDown += new MouseEventHandler(panImport_MouseDown);
		panImport.MouseMove += new MouseEventHandler(panImport_MouseMove);
		panImport.MouseUp += new MouseEventHandler(panImport_MouseUp);
		cboSheet.aaCodeWidth = 100;
		cboSheet.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		cboSheet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboSheet.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
		cboSheet.Label = "Sheet Import";
		cboSheet.Location = new Point(2, 40);
		cboSheet.Margin = new Padding(5, 5, 7, 5);
		cboSheet.Name = "cboSheet";
		cboSheet.Size = new Size(470, 25);
		cboSheet.TabIndex = 4;
		cboSheet.Tag = "N";
		txtDocTuViTri.aaForeColor = SystemColors.WindowText;
		txtDocTuViTri.aaLabelWidth = 90;
		txtDocTuViTri.AllowEdit = true;
		txtDocTuViTri.aaTextAlign = HorizontalAlignment.Left;
		txtDocTuViTri.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		txtDocTuViTri.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtDocTuViTri.BackColor = Color.White;
		txtDocTuViTri.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtDocTuViTri.Label = "Đọc từ vị trí";
		txtDocTuViTri.Location = new Point(3, 63);
		txtDocTuViTri.Name = "txtDocTuViTri";
		txtDocTuViTri.AllowEdit = true;
		txtDocTuViTri.Size = new Size(190, 24);
		txtDocTuViTri.TabIndex = 5;
		txtDocTuViTri.Tag = "N";
		btnThucHien.Location = new Point(191, 64);
		btnThucHien.Name = "btnThucHien";
		btnThucHien.Size = new Size(75, 25);
		btnThucHien.TabIndex = 3;
		btnThucHien.Text = "Thực hiện";
		btnThucHien.UseVisualStyleBackColor = true;
		btnThucHien.Click += new EventHandler(btnThucHien_Click);
		btnBrowse.Location = new Point(413, 16);
		btnBrowse.Name = "btnBrowse";
		btnBrowse.Size = new Size(59, 25);
		btnBrowse.TabIndex = 2;
		btnBrowse.Text = "Browse";
		btnBrowse.UseVisualStyleBackColor = true;
		btnBrowse.Click += new EventHandler(btnBrowse_Click);
		txtDuongDan.aaForeColor = SystemColors.WindowText;
		txtDuongDan.aaLabelWidth = 90;
		txtDuongDan.AllowEdit = false;
		txtDuongDan.aaTextAlign = HorizontalAlignment.Left;
		txtDuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		txtDuongDan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		txtDuongDan.BackColor = Color.White;
		txtDuongDan.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
		txtDuongDan.Label = "Đường dẫn";
		txtDuongDan.Location = new Point(3, 17);
		txtDuongDan.Name = "txtDuongDan";
		txtDuongDan.AllowEdit = true;
		txtDuongDan.Size = new Size(411, 24);
		txtDuongDan.TabIndex = 1;
		txtDuongDan.Tag = "N";
		grpLeft.Controls.Add(txtGhiChu);
		grpLeft.Controls.Add(txtTenKM_V);
		grpLeft.Controls.Add(txtNhomKM);
		grpLeft.Controls.Add(cboMaNVLap);
		grpLeft.Controls.Add(chkHangKM);
		grpLeft.Controls.Add(cboMaHang);
		grpLeft.Location = new Point(12, 49);
		grpLeft.Name = "grpLeft";
		grpLeft.Size = new Size(505, 159);
		grpLeft.TabIndex = 281;
		grpLeft.TabStop = false;
		grpRight.Controls.Add(cboApDungKM);
		grpRight.Controls.Add(btnChonNhanh);
		grpRight.Controls.Add(btnImport);
		grpRight.Controls.Add(dtpNgayBatDau);
		grpRight.Controls.Add(txtID2);
		grpRight.Controls.Add(chkKetThuc);
		grpRight.Controls.Add(dtpNgayKetThuc);
		grpRight.Location = new Point(526, 49);
		grpRight.Name = "grpRight";
		grpRight.Size = new Size(544, 158);
		grpRight.TabIndex = 282;
		grpRight.TabStop = false;
		btnChonNhanh.Location = new Point(110, 125);
		btnChonNhanh.Name = "btnChonNhanh";
		btnChonNhanh.Size = new Size(105, 23);
		btnChonNhanh.Style = MetroColorStyle.Blue;
		btnChonNhanh.TabIndex = 25;
		btnChonNhanh.Text = "Chọn nhanh";
		btnChonNhanh.UseSelectable = true;
		btnChonNhanh.Click += new EventHandler(btnChonNhanh_Click);
		btnImport.Location = new Point(241, 125);
		btnImport.Name = "btnImport";
		btnImport.Size = new Size(141, 23);
		btnImport.Style = MetroColorStyle.Blue;
		btnImport.TabIndex = 24;
		btnImport.Text = "Import khuyến mãi";
		btnImport.UseSelectable = true;
		btnImport.Click += new EventHandler(btnImportDuLieu_Click);
		cboApDungKM.aaCodeWidth = 50;
		cboApDungKM.aaLabelWidth = 120;
		cboApDungKM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		cboApDungKM.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		cboApDungKM.Font = new Font("Arial", 9.75f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
		cboApDungKM.Label = "Áp dụng";
		cboApDungKM.Location = new Point(5, 73);
		cboApDungKM.Margin = new Padding(5, 5, 7, 5);
		cboApDungKM.Name = "cboApDungKM";
		cboApDungKM.Size = new Size(483, 25);
		cboApDungKM.TabIndex = 168;
		cboApDungKM.Tag = "";
		ClientSize = new Size(1145, 552);
		Controls.Add(grpRight);
		Controls.Add(grpLeft);
		Controls.Add(panImport);
		Controls.Add(txtID1);
		Controls.Add(g);
		Name = "S07F_KhuyenMaiHangTangHang";
		Text = "KHUYẾN MÃI HÀNG TẶNG HÀNG";
		FormClosing += new FormClosingEventHandler(S07F_KhuyenMaiHangTangHang_FormClosing);
		Load += new EventHandler(S07F_KhuyenMaiHangTangHang_Load);
		Controls.SetChildIndex(g, 0);
		Controls.SetChildIndex(txtID1, 0);
		Controls.SetChildIndex(panImport, 0);
		Controls.SetChildIndex(grpLeft, 0);
		Controls.SetChildIndex(grpRight, 0);
		Controls.SetChildIndex(btnF4, 0);
		Controls.SetChildIndex(btnESC, 0);
		Controls.SetChildIndex(btnF3, 0);
		Controls.SetChildIndex(btnF2, 0);
		Controls.SetChildIndex(btnF5, 0);
		Controls.SetChildIndex(btnRefresh, 0);
		Controls.SetChildIndex(lblLineHeader, 0);
		((ISupportInitialize)g).EndInit();
		panImport.ResumeLayout(false);
		grpLeft.ResumeLayout(false);
		grpLeft.PerformLayout();
		grpRight.ResumeLayout(false);
		grpRight.PerformLayout();
		ResumeLayout(false);
	}
}
