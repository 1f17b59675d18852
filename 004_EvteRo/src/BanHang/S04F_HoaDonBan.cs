/*
 * Loads the lookup data for a sales invoice form and lays it out: area/table codes in one grid and
 * goods grouped by group in another, plus customer, employee, payment-type and price lists. The
 * constructor must run first, because it creates the controls that LoadData and the grid builders
 * write to. LoadData fetches the area and table tables into fields before calling KhoiTaoKhuVuc,
 * which depends on them. KhoiTaoKhuVuc uses MergeData_KhuVuc_Ban to turn the flat table list into
 * rows of at most five table codes per area. The static helpers only run queries and return
 * DataTables, which the instance code keeps in its dt* fields.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using C1.Win.C1FlexGrid;
using Microsoft.VisualBasic.CompilerServices;
using NLog;
namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        protected Status_Form Mode;
        protected void LogError(Exception ex)
        {
            // Only the form's Name and the exception message fill the two placeholders; the
            // exception object is passed as a further argument after them.
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }
        protected string Lang
        {
            get
            {
                // Read on every access, so each query built below uses the current user's language
                // at the time it is called.
                return PrineVo.CurrentUser.Language;
            }
        }
        protected readonly Logger log = LogManager.GetLogger("S04F_HoaDonBan");
        private DataTable dtInfo = null;
        private DataRow drInfo = null;
        private DataTable dtItem = null;
        private DataRow drItem = null;
        /// <summary>
        /// Set to -1 in the constructor, which is an index no row has.
        /// </summary>
        private int RowItem = 0;
        private DataTable dtReturnInfo = null;
        private DataRow drReturnInfo = null;
        private DataTable dtReturnItem = null;
        private DataRow drReturnItem = null;
        /// <summary>
        /// Also starts at -1 in the constructor, like RowItem.
        /// </summary>
        private int RowReturnItem = 0;
        private Counter Counter = ModCounter.HDBanLe;
        private long intIDTuTang = 0L;
        private DataTable dtListPrice;
        private DataTable dtTinhGio1;
        private DataTable dtThamSoHeThong;
        private DataTable dtKhuVuc;
        private DataTable dtMaBan;
        private DataTable dtNhomHangHangHoa;
        private DataTable dtKhuVucKaraoke;
        private int iTableCol;
        private int iTableRow;
        private Color Color0;
        private Color Color1;
        private Color Color2;
        private Color ColorBanChon;
        /// <summary>
        /// cs1 to cs4 are created in LoadData on gTable. Their back colours are copied from the
        /// legend labels, so table cells and legend match.
        /// </summary>
        private CellStyle cs1;
        private CellStyle cs2;
        private CellStyle cs3;
        private CellStyle cs4;
        private CellStyle csBanDangChon;
        private DataTable dtPriceCol;
        private DataTable dtKhuyenMaiTangHang;
        private DataTable dtChietKhauHangHoa;
        private Boolean isChuyenGop = false;
        private Boolean isFindTable = false;
        private Boolean flagChonBanNhanh = false;
        private DataTable dtKhuVuc_Ban;
        private DataTable dtGoiMonNhanh;
        private DataRow[] drGoiMonNhanh;
        /// <summary>
        /// Created on gItem in LoadData: blue, underlined, 11pt Arial, aligned to the bottom
        /// centre.
        /// </summary>
        private CellStyle cellDel;
        private Boolean bReloadCT;
        public string MaTheVip;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.Panel pnlMoRong;
        private SydaraComboBox cboLoaiThanhToan;
        private SydaraNumber txtTrangThai;
        private SydaraTextBox txtID2;
        private System.Windows.Forms.CheckBox chkSTTienPVu;
        private System.Windows.Forms.CheckBox chkSTTien;
        private SydaraComboBox cboMaKH;
        private DateEditor dtpNgayLap;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.LinkLabel LinkLabel2;
        private System.Windows.Forms.LinkLabel lnkLuuThongTin;
        private SydaraTextBox txtID1;
        private SydaraTextBox txtGhiChu;
        private SydaraNumber txtTamUng;
        private SydaraNumber txtPhiPhucVu;
        private SydaraComboBox cboMaNVLap;
        private SydaraComboBox cboNVPVu;
        private SydaraNumber txtTienPhiPhucVu;
        private AdaGrid gTable;
        private System.Windows.Forms.Panel pnlLayoutTongCong;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienHang;
        private SydaraComboBox cboThueSuat;
        private SydaraNumber txtCK;
        private SydaraNumber txtTienCK;
        private SydaraNumber txtTienThue;
        private SydaraTextBox txtMaKV;
        private AdaGrid gDish;
        private AdaGrid gItem;
        private System.Windows.Forms.Button btnChoTraMon;
        private System.Windows.Forms.GroupBox grpLayoutGoiMonNhanh;
        private AdaAutoCompleteTextBox txtDishID;
        private SydaraNumber txtQty;
        private SydaraTextBox txtMaBan;
        private SydaraTextBox txtAreaName;
        private System.Windows.Forms.Label lblCurrentBanKhuVuc;
        private System.Windows.Forms.Label lblTable;
        private System.Windows.Forms.Label Label22;
        private System.Windows.Forms.Label lblTableSelect;
        private System.Windows.Forms.Label Label24;
        private System.Windows.Forms.Label Label26;
        private System.Windows.Forms.Label lblTablePrintBill;
        private System.Windows.Forms.Label lblTablePrintCB;
        private System.Windows.Forms.Label Label29;
        private System.Windows.Forms.Panel pnlLayoutBottom;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Button btnF4;
        private System.Windows.Forms.Button btnF9;
        private System.Windows.Forms.Button btnMoRong;
        private System.Windows.Forms.Button btnInCheBien;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Panel pnlLayoutInfoHD;
        private System.Windows.Forms.Label Label11;
        private SydaraComboBox cboNVChonMon;
        private System.Windows.Forms.Panel pnlGopBan;
        private System.Windows.Forms.Label Label30;
        private SydaraComboBox cboKhuVucChuyen;
        private System.Windows.Forms.Label lblBanChon;
        private System.Windows.Forms.Label lblKhuVucChon;
        private System.Windows.Forms.Label Label31;
        private System.Windows.Forms.Label Label32;
        private System.Windows.Forms.LinkLabel LinkLabel5;
        private System.Windows.Forms.LinkLabel lnkThucHienChuyenBan;
        private SydaraComboBox cboBanChuyen;
        private System.Windows.Forms.RadioButton rabGopBan;
        private System.Windows.Forms.RadioButton radChuyenBan;
        private System.Windows.Forms.Label lblGia;
        private System.Windows.Forms.Button btnF8;
        private System.Windows.Forms.LinkLabel LnkRefresh;
        private System.Windows.Forms.Label Label35;
        private SydaraNumber txtField4;
        private System.Windows.Forms.Label Label36;
        private SydaraNumber txtTienTraLai;
        private SydaraNumber txtSoKhachHang;
        private System.Windows.Forms.Button btnGomNhom;
        private System.Windows.Forms.Button btnHienThiMon;
        private System.Windows.Forms.Label Label38;
        private System.Windows.Forms.Label Label39;
        private System.Windows.Forms.Label Label40;
        private System.Windows.Forms.LinkLabel LnkSuaPhieuTT;
        private System.Windows.Forms.LinkLabel LnkChoInLaiPhieu;
        private DateEditor dtpNgayHT;
        private System.Windows.Forms.Panel pnlSoLuongTra;
        private SydaraNumber txtSoLuongTra;
        private System.Windows.Forms.Button btnTraMon;
        private System.Windows.Forms.LinkLabel LinkLabel7;
        private System.Windows.Forms.LinkLabel LnkSuaCKSauKhiInHD;
        private System.Windows.Forms.Button LnkTachBill;
        private System.Windows.Forms.Button btnKMai;
        private System.Windows.Forms.Button btnTheVip;
        private System.Windows.Forms.LinkLabel LnkTraMonInCheBien;
        private AdaAutoCompleteTextBox txtChonBan;
        private System.Windows.Forms.Label Label47;
        private SydaraNumber txtSoLanInCheBien;
        private System.Windows.Forms.Button btnKetCa;
        private System.Windows.Forms.LinkLabel LnkSuaPhieuCheBien;
        private System.Windows.Forms.LinkLabel LnkSuaPhieuTraMon;
        private System.Windows.Forms.Label lblGioVao;
        private SydaraTextBox txtDienThoaiKH;
        private System.Windows.Forms.LinkLabel LnkCauHinhReport;
        private System.Windows.Forms.LinkLabel lnkItemAddPlus;
        private System.Windows.Forms.Label label8;
        private FlatSettingMenuStrip ctmSettingActions;
        private System.Windows.Forms.Button btnESC;
        public S04F_HoaDonBan()
        {
            // Must come first, because the lines below read and change controls such as Label38
            // and cboThueSuat that it creates.
            InitializeComponent();
            RowItem = -1;
            RowReturnItem = -1;
            intIDTuTang = 0L;
            isChuyenGop = false;
            isFindTable = false;
            flagChonBanNhanh = false;
            bReloadCT = false;
            // New forms start in Add mode with empty invoice, item and return tables, and no
            // current row (-1).
            Mode = Status_Form.Add;
            dtInfo = new DataTable();
            dtItem = new DataTable();
            dtReturnInfo = new DataTable();
            dtReturnItem = new DataTable();
            dtThamSoHeThong = new DataTable();
            dtTinhGio1 = new DataTable();
            // VirtualScreen spans every monitor. Two side-by-side 1024-pixel screens give 2048, so
            // the labels stay visible; only a total width of 1024 or less hides them.
            if (SystemInformation.VirtualScreen.Width <= 1024)
            {
                this.Label38.Visible = false;
                this.Label39.Visible = false;
                this.Label40.Visible = false;
            }
            this.cboThueSuat.aaCodeWidth =100;
        }
        /// <summary>
        /// Reuses an existing table and only creates one when the field is null. The six columns
        /// are added to whatever table it ends up with.
        /// </summary>
        private void KhoiTaoTableKhuyenMaiTangHang()
        {
            if (dtKhuyenMaiTangHang == null)
            {
                dtKhuyenMaiTangHang = new DataTable();
            }
            dtKhuyenMaiTangHang.Columns.Add("NhomKM", typeof(int));
            dtKhuyenMaiTangHang.Columns.Add("MaHang");
            dtKhuyenMaiTangHang.Columns.Add("TenHang");
            dtKhuyenMaiTangHang.Columns.Add("DVT");
            dtKhuyenMaiTangHang.Columns.Add("SoLuong", typeof(double));
            dtKhuyenMaiTangHang.Columns.Add("SoLuongDaThemVao", typeof(double));
        }
        /// <summary>
        /// Order matters. dtKhuVuc and dtMaBan must be filled before KhoiTaoKhuVuc builds the table
        /// grid from them, and the legend colours are read after both grids exist.
        /// </summary>
        private void LoadData()
        {
            KhoiTaoTableKhuyenMaiTangHang();
            // An empty MaKM is sent to the procedure.
            dtChietKhauHangHoa = Db.FetchTable("S07S_LayChietKhauHangHoa", "@MaKM", SqlDbType.NVarChar, "");
            dtGoiMonNhanh = Db.FetchTable("Select * from S00T_HangHoa_GoiMonNhanh");
            dtKhuVuc = GetCodeName_KhuVuc();
            dtMaBan = GetListBan();
            KhoiTaoKhuVuc();
            dtKhuVucKaraoke = DanhSachBanKaraoke();
            KhoiTaoDanhSachHangHoa();
            // The walk-in customer code is selected before the combo is given its stored procedure
            // and language parameter.
            cboMaKH.SelectedValue = "KhachLe";
            cboMaKH.AddStore("S00S_GetCodeNhame_KhachHang");
            cboMaKH.AddParams("@lang", SqlDbType.NVarChar, Lang);
            cboNVPVu.AddStore("S00S_GetCodeNhame_NhanVien");
            cboNVPVu.AddParams("@lang", SqlDbType.NVarChar, Lang);
            cboNVChonMon.AddStore("S00S_GetCodeNhame_NhanVien");
            cboNVChonMon.AddParams("@lang", SqlDbType.NVarChar, Lang);
            cboMaNVLap.AddStore("S00S_GetCodeNhame_NhanVien");
            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.User;
            // The payment-type list is filled first. "TM" is then selected only if the list came
            // back with at least one row.
            PosEditor.ComboMaster_HTTTTienMat(cboLoaiThanhToan);
            if (cboLoaiThanhToan.DataSource.Rows.Count > 0)
            {
                cboLoaiThanhToan.SelectedValue = "TM";
            }
            // Legend label colours become grid styles: select colour to cs1, print-CB colour to
            // cs2, print-bill colour to cs3, plain table colour to cs4. The current-table
            // highlight is a fixed orange (255, 141, 15).
            Color0 = lblTableSelect.BackColor;
            Color1 = lblTablePrintCB.BackColor;
            Color2 = lblTablePrintBill.BackColor;
            cs1 = gTable.Styles.Add("cs1");
            cs1.BackColor = Color0;
            cs2 = gTable.Styles.Add("cs2");
            cs2.BackColor = Color1;
            cs3 = gTable.Styles.Add("cs3");
            cs3.BackColor = Color2;
            cs4 = gTable.Styles.Add("cs4");
            cs4.BackColor = this.lblTable.BackColor;
            ColorBanChon = Color.FromArgb(255, 141, 15);
            csBanDangChon = gTable.Styles.Add("csBanDangChon");
            csBanDangChon.BackColor = ColorBanChon;
            cellDel = gItem.Styles.Add("cellDel");
            cellDel.TextAlign = TextAlignEnum.CenterBottom;
            cellDel.Font = new System.Drawing.Font("Arial", 11f, FontStyle.Underline);
            cellDel.ForeColor = Color.Blue;
            // Transfer mode asks for area list type 0 and merge mode for type 1. If neither radio
            // button is checked, the combo keeps its current data source.
            if (this.radChuyenBan.Checked == true)
            {
                cboKhuVucChuyen.DataSource = GetCodeName_AreaID(0);
            }
            else if (rabGopBan.Checked == true)
            {
                cboKhuVucChuyen.DataSource = GetCodeName_AreaID(1);
            }
            // The quick table search uses table code as Code and area code as Name. The left join
            // keeps tables whose area is missing or not in use, with Field3 left null.
            dtKhuVuc_Ban = S04F_HoaDonBan.GetCodeNameKhuBuc_Ban_TextSearch();
            txtChonBan.aaLoadData = dtKhuVuc_Ban;
            txtDishID.aaLoadData = S04F_HoaDonBan.GetCodeName_HangHoa_ThanhPham();
            SetupTinhTienGio();
            SetupFileCauHinh();
            dtPriceCol = Db.QueryReturnTable("Select * from S00T_DMBangGia");
            // An empty item code is passed to the price list procedure.
            dtListPrice = GetListPrice("", Lang);
            pnlSoLuongTra.Visible = false;
            pnlMoRong.Visible = false;
            string Ma_Mau_In = Convert.ToString(Db.QueryScalar(@"select top 1 FileReport from dbo.sys_CauHinhPhieuThanhToan where isnull(DefaultFlg,0) = 1 and isnull(BanSao,0) = 0"));
        }
        public static DataTable GetListPrice(string DishID, string lang)
        {
            // Parameters are passed as flat triplets of name, SQL type and value.
            return Db.FetchTable("S00S_GetListBangGia_HangHoa", new object[]
            {
                "@MaHang",
                SqlDbType.NVarChar,
                DishID,
                "@lang",
                SqlDbType.NVarChar,
                lang
            });
        }
        public static DataTable GetCodeName_HangHoa_ThanhPham()
        {
            // The executor is disposed when the using block ends, after the returned table has
            // been read.
            using (DbExecutor dbExecutor = new DbExecutor())
            {
                return dbExecutor.ExecQuery_ReturnTable("S00S_GetCodeName_HangHoa_ThanhPham '" + lg + "'", new object[0]);
            }
        }
        public static DataTable GetCodeNameKhuBuc_Ban_TextSearch()
        {
            // Aliases Code, Name and Field3 are the column names the search textbox's data is read
            // by.
            return Db.QueryReturnTable(@"select	Code = a.MaBan,
				    Name = a.MaKV,
                    Field3 = TenKV_V
    from dbo.S00T_Ban a left outer join dbo.S00T_KhuVuc b on a.MaKV = b.MaKV and isnull(b.SuDung,0) = 1");
        }
        public static DataTable GetCodeName_AreaID(int Type)
        {
            // Type selects which area list comes back: 0 is used for transfer, 1 for merge.
            return Db.FetchTable("S00S_GetCodeName_KhuVuc_Chuyen_Doi", new object[] { "@Type",SqlDbType.Int,Type,"@lang",SqlDbType.NVarChar,PrineVo.CurrentUser.Language});
        }
        public static DataTable GetCodeName_KhuVuc()
		{
            using (DbExecutor dbExecutor = new DbExecutor())
            {
                return dbExecutor.ExecQuery_ReturnTable("S00S_GetCodeName_KhuVuc '" + lg + "'", new object[0]);
            }
        }
    private void KhoiTaoKhuVuc()
		{
			try
			{
				// Redraw is off while data, styles and widths change, and is turned back on at the
				// end.
				gTable.Redraw = false;
				gTable.DataSource = MergeData_KhuVuc_Ban(dtMaBan, dtKhuVuc);
				gTable.SelectionMode = SelectionModeEnum.Cell;
				gTable.ExtendLastCol = true;
				gTable.Tree.Style = TreeStyleFlags.Symbols | TreeStyleFlags.Lines;
				gTable.Tree.Column = 1;
				gTable.Styles.Normal.Border.Style = BorderStyleEnum.Groove;
				gTable.Styles.Normal.Trimming = StringTrimming.EllipsisPath;
                CellStyle cs = gTable.Styles[CellStyleEnum.Subtotal0];
				cs.BackColor = Color.FromArgb(228, 237, 247);
                cs.ForeColor = Color.Blue;
				cs.Font = new Font("Arial", 10f, FontStyle.Bold, GraphicsUnit.Point);
				try
				{
					int lastRow = gTable.Rows.Count - 1;
					// Numbers the row headers starting at grid row 2: row 2 shows 1, row 3 shows
					// 2, and so on up to the last row.
					for (int i = 2; i <= lastRow; i++)
					{
						gTable[i, 0] = i - 1;
					}
					int lastCol = gTable.Cols.Count - 1;
					int j = 1;
					while (j <= lastCol)
					{
						// Columns 0 to 2 pixels wide are collapsed to width 0. Negative widths,
						// meaning the default width, are left as they are.
						if (gTable.Cols[j].Width >= 0 & gTable.Cols[j].Width < 3)
						{
							gTable.Cols[j].Width = 0;
						}
						j++;
					}
				}
				catch (Exception ex)
				{
					LogError(ex);
				}
				gTable.Cols.Fixed = 1;
				// For each top-level node row, the TenKV values of the detail rows below it are
				// copied into the node's MaKV. The last detail row before the next top-level node
				// wins. For example, details "A","B" leave "B" in the node.
				foreach (C1.Win.C1FlexGrid.Row item2 in gTable.Rows)
				{
					if (item2.IsNode && item2.Node.Level == 0)
					{
						int firstDetailRow = checked(item2.Index + 1);
						int count = gTable.Rows.Count - 1;
						int j = firstDetailRow;
						while (j <= count)
						{
							C1.Win.C1FlexGrid.Row row = gTable.Rows[j];
							if (!(row.IsNode && row.Node.Level == 0))
							{
								item2["MaKV"] = row["TenKV"];
								checked { j++; }
								continue;
							}
							break;
						}
					}
				}
				// -1 leaves no row current after loading.
				gTable.Row = -1;
				gTable.Cols["MaKV"].Width = 10;
				gTable.Cols["TenKV"].Visible = false;
				gTable.AllowMerging = AllowMergingEnum.Nodes;
				// Every column from index 2 to the last gets width 45 and centred text for the
				// table-code cells.
				int cols = gTable.Cols.Count - 1;
                int j2 = 2;
                while (j2 <= cols)
				{
					gTable.Cols[j2].Width = 45;
					gTable.Cols[j2].TextAlign = TextAlignEnum.CenterCenter;
					checked { j2++; }
				}
				// cs0 is the normal table cell, csb hides text by using a transparent fore colour
				// on the same background, and csc removes the border.
				gTable.Styles.Add("cs0").BackColor = this.lblTable.BackColor;
				CellStyle csb = gTable.Styles.Add("csb");
				csb.ForeColor = Color.Transparent;
				csb.BackColor = this.lblTable.BackColor;
				CellStyle csc = gTable.Styles.Add("csc");
				csc.Border.Style = BorderStyleEnum.None;
				csc.BackColor = this.lblTable.BackColor;
				int firstTableRow = gTable.Rows.Fixed;
				int lastTableRow = gTable.Rows.Count - 1;
				int i2 = firstTableRow;
				while (i2 <= lastTableRow)
				{
					int firstTableCol = gTable.Cols.Fixed;
					int lastTableCol = gTable.Cols.Count - 1;
					int j3 = firstTableCol;
					while (j3 <= lastTableCol)
					{
						// Only detail rows are styled. An empty cell gets csc, so a blank slot
						// shows as background without a border. A cell with a code gets cs0, and
						// column 1 of that row gets csb, which hides the repeated area code.
						if (!gTable.Rows[i2].IsNode)
						{
							if (Operators.CompareString(gTable[i2, j3].ToString(), string.Empty, false) == 0)
							{
								gTable.SetCellStyle(i2, j3, csc);
							}
							else
							{
								gTable.SetCellStyle(i2, j3, gTable.Styles["cs0"]);
								gTable.SetCellStyle(i2, 1, csb);
							}
						}
						checked { j3++; }
					}
					// Every row from the first non-fixed row is set to 26 pixels high, whether it
					// is a node or not.
					gTable.Rows[i2].Height = 26;
					checked { i2++; }
				}
				gTable.Styles.EmptyArea.BackColor = Color.Transparent;
				gTable.Redraw = true;
			}
			catch (Exception ex3)
			{
				LogError(ex3);
			}
        }
        private DataTable GetListBan()
        {
            return Db.FetchTable("S00S_GetList_KhuVuc_Ban", new object[]
            {
                "@lang",
                SqlDbType.NVarChar,
                Lang
            });
        }
        /// <summary>
        /// Pivots the flat table list into area rows with up to five table codes in Col1..Col5
        /// (column indices 2 to 6). Example: an area with 7 tables gives row 1 with tables 1–5 and
        /// row 2 with tables 6 and 7, followed by three empty strings. An area with no tables still
        /// gets one row holding only MaKV and TenKV.
        /// </summary>
        public DataTable MergeData_KhuVuc_Ban(DataTable dtTable, DataTable dtArea)
		{
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("MaKV");
			dataTable.Columns.Add("TenKV");
			dataTable.Columns.Add("Col1");
			dataTable.Columns.Add("Col2");
			dataTable.Columns.Add("Col3");
			dataTable.Columns.Add("Col4");
			dataTable.Columns.Add("Col5");
			try
			{
				// Incremented once for each extra row an area needs, for example 1 for an area
				// with 7 tables.
				int continuationRows = 0;
				foreach (DataRow row in dtArea.Rows)
				{
					// Selects this area's tables by matching their MaKV to the area's Code.
					DataRow[] areaTables = dtTable.Select($"MaKV='{row["Code"]}'");
					int col = 2;
					DataRow dataRow = dataTable.NewRow();
					dataTable.Rows.Add(dataRow);
					dataRow["MaKV"] = row["Code"];
					dataRow["TenKV"] = row["Name"];
                    int tableIndex = 0;
                    while (tableIndex <= areaTables.Length - 1)
                    {
                        // Col reaches 7 after five codes are written. A new row for the same area
                        // is then started, and its five slots are set to "" before filling resumes
                        // at index 2.
                        if (col == 7 & tableIndex < areaTables.Length)
						{
							col = 2;
                            checked { continuationRows++; }
                            dataRow = dataTable.NewRow();
							dataTable.Rows.Add(dataRow);
							dataRow["MaKV"] = row["Code"];
							dataRow["TenKV"] = row["Name"];
							int blankCol = 2;
							do
							{
								dataRow[blankCol] = "";
								checked { blankCol++; }
							}
							while (blankCol <= 6);
						}
						dataRow[col] = areaTables[tableIndex]["MaBan"];
						checked { col++; }
						checked { tableIndex++; }
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
			return dataTable;
		}

        private void KhoiTaoDanhSachHangHoa()
		{
			try
			{
				// The grouped goods list is stored in a field and bound directly, so the grid
				// shows that table's rows.
				dtNhomHangHangHoa = GetListHangHoaNhomHang();
				gDish.Redraw = false;
				gDish.DataSource = dtNhomHangHangHoa;
				gDish.SelectionMode = SelectionModeEnum.Cell;
				gDish.ExtendLastCol = true;
				gDish.Styles.Normal.Border.Style = BorderStyleEnum.Raised;
				gDish.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
                // Subtotal0 gets red bold 10pt Arial on light blue, matching the table grid's
                // group style except for the fore colour.
                CellStyle cs = gDish.Styles[CellStyleEnum.GrandTotal];
                CellStyle cellStyle = gDish.Styles[CellStyleEnum.Subtotal0];
				cellStyle.BackColor = Color.FromArgb(228, 237, 247);
                cellStyle.ForeColor = Color.Red;
				cellStyle.Font = new Font("Arial", 10f, FontStyle.Bold, GraphicsUnit.Point);
				// Rows are grouped on TenNhom first. TenNhom and the other four columns are hidden
				// after that.
				gDish.GroupBy("TenNhom");
				gDish.Options.HideColumns(new string[5]
				{
					"MaNhom",
					"MaHang",
					"TenNhom",
					"STTu",
					"MayIn"
				});
				gDish.Cols.Fixed = 1;
				gDish.AfterFormat();
				gDish.AllowMerging = AllowMergingEnum.Nodes;
				gDish.Styles.Add("cs0").BackColor = Color.White;
				CellStyle csb = gDish.Styles.Add("csb");
				csb.ForeColor = Color.Transparent;
				csb.BackColor = Color.White;
				int firstRow = gDish.Rows.Fixed;
				int lastRow = gDish.Rows.Count - 1;
				int i = firstRow;
				while (i <= lastRow)
				{
					int firstCol = gDish.Cols.Fixed;
					int lastCol = gDish.Cols.Count - 1;
					int j = firstCol;
					while (j <= lastCol)
					{
						// Detail rows get white cs0 in every column. Column 1 then gets csb, whose
						// transparent text hides its value on the white background.
						if (!gDish.Rows[i].IsNode)
						{
							gDish.SetCellStyle(i, j, gDish.Styles["cs0"]);
							gDish.SetCellStyle(i, 1, csb);
						}
						checked { j++; }
					}
					// Every row, node or detail, is set to 24 pixels high.
					gDish.Rows[i].Height = 24;
					checked { i++; }
				}
				gTable.Styles.EmptyArea.BackColor = Color.Transparent;
				gDish.Redraw = true;
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
		}
        private DataTable GetListHangHoaNhomHang()
        {
            // Returns goods with their group data in the user's language. The grid relies on its
            // TenNhom, MaNhom, MaHang, STTu and MayIn columns.
            return Db.FetchTable("S00S_GetList_HangHoaNhomHang", new object[]
            {
                "@lang",
                SqlDbType.NVarChar,
                Lang
            });
        }
        private void SetupTinhTienGio()
		{
		}
        private void SetupFileCauHinh()
		{
		}
    }
}
