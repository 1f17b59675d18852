/*
 * Shows stock on hand for one item, or for a preset list of items, across seven tabs of grids.
 * Load sets up the pickers and option checkboxes from system settings, then fills the stock grid
 * from the S10S_BC_Onhand procedure. Every other tab is queried only when it is selected, using
 * the item code currently in cboMaHang. Choosing an item, or double-clicking a stock row, switches
 * back to the stock tab and reloads it. Double-clicking a row in the receipt grid or an order grid
 * opens that document through ViewProvider, and F4 hands the selected stock rows to aaItemSelected
 * subscribers and closes the form.
 */
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_Onhand : SydaraForm
    {
        /// <summary>
        /// Each grid gets its own form-qualified GridName; gTK's value matches the name LoadTK
        /// passes to SetFormatGrid.
        /// </summary>
        public S10F_Onhand()
        {
            InitializeComponent();

            gTK.Options.GridName = "S10F_Onhand.gTK";
            gPNK.Options.GridName = "S10F_Onhand.gPNK";
            gPXK.Options.GridName = "S10F_Onhand.gPXK";
            gDHM.Options.GridName = "S10F_Onhand.gDHM";
            gDHB.Options.GridName = "S10F_Onhand.gDHB";
            gvTKSLBan.Options.GridName = "S10F_Onhand.gvTKSLBan";
            gvTopKHMua.Options.GridName = "S10F_Onhand.gvTopKHMua";
        }

        #region Public Variables

        #endregion

        #region Thuộc Tính

        /// <summary>
        /// Item code that SetupEditor preselects in cboMaHang.
        /// </summary>
        public string MaHH { get; set; }

        public string MaKho { get; set; }

        public string MaViTri { get; set; }

        /// <summary>
        /// When non-empty, hides cboMaHang and replaces the code argument of LoadTK, so the stock
        /// grid is filtered by this value rather than by the picker; gTK_DoubleClick clears it.
        /// </summary>
        public string Mahangs { get; set; }

        public string TenHH { get; set; }

        #endregion

        #region ============  THAM SuserID =============

        #endregion

        #region ============  BIẾN CỤC BỘ  ============

        #endregion

        #region ============  KHAI BÁO SỰ KIỆN  ============

        /// <summary>
        /// Raised by F4 with gTK's selected rows and Multi set to true.
        /// </summary>
        public delegate void aaItemSelectedEventHandler(List<DataRow> dr, bool Multi);

        public event aaItemSelectedEventHandler aaItemSelected;

        #endregion

        #region ============  NẠP VÀ HỦY MÀN HÌNH ============

        private void TruyVanChungTu_Load(object sender, EventArgs e)
        {
            btnF4Text = "Sd kho cho chứng từ";
            SetupEditor();
            
            TCMain.SelectedTab = tabTonKho;
            LoadTK();
        }

        /// <summary>
        /// Each option checkbox is both shown and checked from the same setting, so a feature that
        /// is switched off is hidden and sends false to the stock procedure. chkAvarible cannot be
        /// toggled by the user because AutoCheck is off in the designer, and chkNhomKho keeps its
        /// designer state.
        /// </summary>
        private void SetupEditor()
        {
            cboMaHang.WithFetchTable(() => DanhMucs.GetAllDataHangHoa());
            cboMaHang.SelectedValue = MaHH;
            cboMaHang.Visible = StringUtils.IsNullOrEmpty(Mahangs);
            // The lambda reads cboMaHang.SelectedValue at fetch time, so the units follow whatever
            // item is picked then; cboMaHang_aaItemChanged rebinds the list directly.
            cboDVT.WithFetchTable(() => DanhMucs.GetCodeName_DVTTheoMaHang(cboMaHang.SelectedValue));
            cboDVT.Enabled = PosThietLap.DMQuanLyMultiDVT;
            chkDVTCW.Visible = PosThietLap.IsQLCatchWeight;
            chkDVTCW.Checked = PosThietLap.IsQLCatchWeight;
            chkShowLotDate.Checked = PosThietLap.IsQLLotDate;
            chkShowLotDate.Visible = PosThietLap.IsQLLotDate;
            chkShowViTriKho.Checked = PosThietLap.QLViTriKho;
            chkShowViTriKho.Visible = PosThietLap.QLViTriKho;
            chkAvarible.Checked = PosThietLap.IsQLDonHang;
            chkAvarible.Visible = PosThietLap.IsQLDonHang;

            // Without order management the open purchase and sales order tabs are removed; without
            // sales management the sales statistics and customer ranking tabs are removed.
            if (!PosThietLap.IsQLDonHang)
            {
                TCMain.HideTab(TabDHB);
                TCMain.HideTab(TabDHM);
            }

            if (!ThamSoHeThong.QLBanHang)
            {
                TCMain.HideTab(TabKHMua);
                TCMain.HideTab(TabTKSLB);
            }

            chkShowMauSize.Checked = PosThietLap.IsQLSizeItem;
            chkShowMauSize.Visible = PosThietLap.IsQLSizeItem;

        }

        #endregion

        #region ============  SỰ KIỆN  ============

        #region Control

        /// <summary>
        /// Every tab switch re-runs that tab's query with the current cboMaHang value, then points
        /// the search box at the grid just shown. The stock tab still goes through LoadTK, where
        /// Mahangs takes precedence over the picker.
        /// </summary>
        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (TCMain.SelectedTab == tabTonKho)
            {
                LoadTK(cboMaHang.SelectedValue);
                txtTimKiem.g = gTK;
            }
            else if (TCMain.SelectedTab == tabPNK)
            {
                LoadPNK();
                txtTimKiem.g = gPNK;
            }
            else if (TCMain.SelectedTab == TabChungTuXuat)
            {
                LoadPXK();
                txtTimKiem.g = gPXK;
            }
            else if (TCMain.SelectedTab == TabDHB)
            {
                LoadDHB();
                txtTimKiem.g = gDHB;
            }
            else if (TCMain.SelectedTab == TabDHM)
            {
                LoadDHM();
                txtTimKiem.g = gDHM;
            }
            else if (TCMain.SelectedTab == TabTKSLB)
            {
                LoadTKSLBan();
                txtTimKiem.g = gvTKSLBan;
            }
            else if (TCMain.SelectedTab == TabKHMua)
            {
                LoadTopKHMua();
                txtTimKiem.g = gvTopKHMua;
            }


        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a T-SQL string literal, and turns null
        /// into an empty string; for example a'b becomes a''b.
        /// </summary>
        private static string SqlStr(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Lists issue rows (LoaiNX = 'Xuat') of S10T_SoHangHoa for the picked item.
        /// </summary>
        private void LoadPXK()
        {
            string zSQL = "";

            zSQL = $"SELECT * FROM dbo.S10T_SoHangHoa WHERE LoaiNX = 'Xuat' AND MaHang = '{SqlStr(cboMaHang.SelectedValue)}'";

            gPXK.Redraw = false;
            gPXK.DataSource = Db.QueryReturnTable(zSQL);
            gPXK.SetFormatGrid();
            visibleColPXK();           
        }

        /// <summary>
        /// Lot columns follow chkShowLotDate and catch-weight columns follow chkDVTCW; the same
        /// five columns are toggled for the receipt and order grids.
        /// </summary>
        private void visibleColPXK()
        {
            gPXK.Column("IdLot").Display(chkShowLotDate.Checked);
            gPXK.Column("SoLot").Display(chkShowLotDate.Checked);
            gPXK.Column("HanDung").Display(chkShowLotDate.Checked);
            gPXK.Column("MaDVTCW").Display(chkDVTCW.Checked);
            gPXK.Column("SoLuongCW").Display(chkDVTCW.Checked);
        }

        /// <summary>
        /// Computes the remaining quantity per purchase-order line. Order lines count positive and
        /// invoice lines that reference an order line through IDItemReft count negative, taking ID1
        /// from ID1Ref so they group with that order. Cancelled documents (Huy not 0) are skipped.
        /// A line is kept when its rounded rest is at least 1: an order line of 10 with invoices of
        /// 3 and 4 leaves 3 and is shown, while invoices totalling 9.5 leave 0.5 and drop it.
        /// </summary>
        private void LoadDHM()
        {
            string zSQL = $@";WITH cte_DHM
    AS
    (
        SELECT c.ID1, c.MaHang, ROUND(SUM(c.SoLuong),2) AS SoLuong,c.IDItem
	        FROM 
	    (
	    SELECT b.ID1Ref AS ID1,b.ID2Ref AS ID2,b.MaHang AS MaHang,'IDItem' =  b.IDItemReft
	    ,((-1)*b.SoLuong) AS SoLuong
	    FROM dbo.S03T_HoaDonMua_INFO a INNER JOIN	 dbo.S03T_HoaDonMua_ITEM  b  ON a.ID1 =  b.ID1
	    WHERE ISNULL(a.Huy,0) = 0 AND ISNULL(b.IDItemReft,'') > '' AND b.MaHang =  '{SqlStr(cboMaHang.SelectedValue)}'

	    UNION ALL

	    SELECT  a.ID1,a.ID2,b.MaHang, 'IDItem' =  b.ID
	    ,b.SoLuong AS SoLuong
	    FROM dbo.S03T_DonDatHangMua_INFO a INNER JOIN	 dbo.S03T_DonDatHangMua_ITEM  b  ON a.ID1 =  b.ID1
	    WHERE ISNULL(a.Huy,0) = 0 AND b.MaHang =  '{SqlStr(cboMaHang.SelectedValue)}' ) as c
	    GROUP BY c.MaHang,c.ID1,c.IDItem
	    HAVING ROUND(SUM(c.SoLuong),2)  >=1
    )

    SELECT a.*,b.SoLuong as SoLuongCL,'DHM' as LoaiCT FROM dbo.S03T_DonDatHangMua_ITEM a INNER JOIN cte_DHM b ON a.ID = b.IDItem
";

            gDHM.Redraw = false;
            gDHM.DataSource = Db.QueryReturnTable(zSQL);
            gDHM.SetFormatGrid();

            visibleColgDHM();
        }

        private void visibleColgDHM()
        {
            gDHM.Column("IdLot").Display(chkShowLotDate.Checked);
            gDHM.Column("SoLot").Display(chkShowLotDate.Checked);
            gDHM.Column("HanDung").Display(chkShowLotDate.Checked);
            gDHM.Column("MaDVTCW").Display(chkDVTCW.Checked);
            gDHM.Column("SoLuongCW").Display(chkDVTCW.Checked);
        }

        /// <summary>
        /// Runs the same remaining-quantity calculation on sales orders and sales invoices. The
        /// result joins order headers on ID1, so an order with two open lines appears twice, each
        /// row carrying its own SoLuongCL and LoaiCT 'DHB'.
        /// </summary>
        private void LoadDHB()
        {
            string zSQL = $@"
;WITH cte_DHM
    AS
    (
        SELECT c.ID1, c.MaHang, ROUND(SUM(c.SoLuong),2) AS SoLuong,c.IDItem
	        FROM 
	    (
	    SELECT b.ID1Ref AS ID1,b.ID2Ref AS ID2,b.MaHang AS MaHang,'IDItem' =  b.IDItemReft
	    ,((-1)*b.SoLuong) AS SoLuong
	    FROM dbo.S04T_HOADONBAN_INFO a INNER JOIN	 dbo.S04T_HOADONBAN_ITEM  b  ON a.ID1 =  b.ID1
	    WHERE ISNULL(a.Huy,0) = 0 AND ISNULL(b.IDItemReft,'') > '' AND b.MaHang = '{SqlStr(cboMaHang.SelectedValue)}'

	    UNION ALL

	    SELECT  a.ID1,a.ID2,b.MaHang, 'IDItem' =  b.ID
	    ,b.SoLuong AS SoLuong
	    FROM dbo.S04T_DonDatHangBan_INFO a INNER JOIN	 dbo.S04T_DonDatHangBan_ITEM  b  ON a.ID1 =  b.ID1
	    WHERE ISNULL(a.Huy,0) = 0 AND b.MaHang = '{SqlStr(cboMaHang.SelectedValue)}' ) as c
	    GROUP BY c.MaHang,c.ID1,c.IDItem
	    HAVING ROUND(SUM(c.SoLuong),2)  >=1
    )

SELECT a.*,b.SoLuong as SoLuongCL,'DHB' as LoaiCT FROM dbo.S04T_DonDatHangBan_INFO a INNER JOIN cte_DHM b ON a.ID1 = b.ID1
";

            gDHB.Redraw = false;
            gDHB.DataSource = Db.QueryReturnTable(zSQL);
            gDHB.SetFormatGrid();
            visibleColgDHB();
        }

        private void visibleColgDHB()
        {
            gDHB.Column("IdLot").Display(chkShowLotDate.Checked);
            gDHB.Column("SoLot").Display(chkShowLotDate.Checked);
            gDHB.Column("HanDung").Display(chkShowLotDate.Checked);
            gDHB.Column("MaDVTCW").Display(chkDVTCW.Checked);
            gDHB.Column("SoLuongCW").Display(chkDVTCW.Checked);
        }

        /// <summary>
        /// Receipt rows (LoaiNX = 'Nhap') of the same ledger table LoadPXK reads.
        /// </summary>
        private void LoadPNK()
        {
            string zSQL = $@" SELECT  * FROM dbo.S10T_SoHangHoa
                    WHERE LoaiNX = 'Nhap' AND MaHang = '{SqlStr(cboMaHang.SelectedValue)}' ";

            gPNK.Redraw = false;
            gPNK.DataSource = Db.QueryReturnTable(zSQL);
            gPNK.SetFormatGrid();
            visibleColgPNK();
        }

        private void visibleColgPNK()
        {
            gPNK.Column("IdLot").Display(chkShowLotDate.Checked);
            gPNK.Column("SoLot").Display(chkShowLotDate.Checked);
            gPNK.Column("HanDung").Display(chkShowLotDate.Checked);
            gPNK.Column("MaDVTCW").Display(chkDVTCW.Checked);
            gPNK.Column("SoLuongCW").Display(chkDVTCW.Checked);
        }

        private void LoadTK(string mahang = "")
        {
            #region LoadTK moi (New)
            var viTriKho = "";
            // Without warehouse locations, MaViTri is ignored and an empty string is sent.
            if (PosThietLap.QLViTriKho) viTriKho = MaViTri;
            var aMahangs = string.IsNullOrEmpty(Mahangs) ? mahang : Mahangs;
            DataTable zdt = Db.FetchTable("S10S_BC_Onhand", "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now),
                    "@MaKho", SqlDbType.NVarChar, MaKho,"@MaHang", SqlDbType.NVarChar, aMahangs, "@chkShowMauSize", SqlDbType.Bit, chkShowMauSize.Checked,
                    "@chkDVTCW", SqlDbType.Bit, chkDVTCW.Checked, "@chkShowLotDate", SqlDbType.Bit, chkShowLotDate.Checked, "@chkShowViTriKho", SqlDbType.Bit, chkShowViTriKho.Checked,
                    "@chkNhomKho", SqlDbType.Bit, chkNhomKho.Checked, "@aVariable", SqlDbType.Bit, chkAvarible.Checked, "@type", SqlDbType.SmallInt,1,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,"@ViTriKho", SqlDbType.NVarChar, viTriKho);
            DataUtil.AddColumnDf(zdt, "flagset", typeof(bool), false);

            gTK.Redraw = false;
            gTK.DataSource = zdt;
            gTK.SetFormatGrid("S10F_Onhand.gTK");
            visibleColgTK();
            #endregion
        }

        private void visibleColgTK()
        {
        }

        /// <summary>
        /// The code and language go in as procedure parameters through Db.FetchTable rather than
        /// into SQL text.
        /// </summary>
        private void LoadTKSLBan()
        {
            gvTKSLBan.Redraw = false;
            gvTKSLBan.DataSource = Db.FetchTable("S10S_SLTheoMatHang", "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            gvTKSLBan.SetFormatGrid();
        }
        /// <summary>
        /// Ranks customers by quantity on sales documents of types HDBH and HDBLe, matched on
        /// MaBienThe rather than MaHang; sums that come out null become 0. The LEFT JOIN keeps
        /// customers missing from S00T_KhachHang, leaving their name, address and phone null. No
        /// row limit is applied.
        /// </summary>
        private void LoadTopKHMua()
        {
            string zSQL = $@"SELECT a.MaKH , 'TenKH' = b.TenKH_V,b.DiaChi,b.DienThoai,a.SoLuong,a.ThanhTien
FROM 
(
	SELECT MaKH, ISNULL(SUM(SLXuat),0) AS SoLuong,ISNULL(SUM(TienXuat),0) AS ThanhTien 
	FROM dbo.S10T_SoHangHoa 
	 WHERE MaBienThe = '{SqlStr(cboMaHang.SelectedValue)}' AND LoaiCT IN ('HDBH','HDBLe') 
	 GROUP BY MaKH
) a LEFT JOIN dbo.S00T_KhachHang b ON a.MaKH = b.MaKH
ORDER BY a.SoLuong DESC";

            gvTopKHMua.Redraw = false;
            gvTopKHMua.DataSource = Db.QueryReturnTable(zSQL);
            gvTopKHMua.SetFormatGrid();
        }

        #endregion

        #region Grid

        /// <summary>
        /// LoaiCT from the current row, or empty if missing, selects the document type; nothing
        /// opens when ViewProvider.Instance is null.
        /// </summary>
        private void gPXK_DoubleClick(object sender, EventArgs e)
        {
            string zLoaiCT = gPXK.GetValueString("LoaiCT", "");

            ViewProvider.Instance?.ShowChungTu(zLoaiCT, gPXK.ID1);
        }

        /// <summary>
        /// Same flow as the issue grid, for receipt rows.
        /// </summary>
        private void gPNK_DoubleClick(object sender, EventArgs e)
        {
            string zLoaiCT = gPNK.GetValueString("LoaiCT", "");
            var strID1 = gPNK.ID1;

            ViewProvider.Instance?.ShowChungTu(zLoaiCT, strID1);
        }

        #endregion


        #endregion

        #region ============  CÁC HÀM LỆNH, CHỨC NĂNG ============

        #endregion


        /// <summary>
        /// Rebinds the unit list for the new code; when no row is selected the method stops there.
        /// Otherwise the row's DVT becomes the selected unit and the stock tab is shown and
        /// reloaded. The explicit LoadTK covers the case where the stock tab was already selected
        /// and no tab-change event runs.
        /// </summary>
        private void cboMaHang_aaItemChanged(object sender, EventArgs e)
        {
            cboDVT.DataSource = DanhMucs.GetCodeName_DVTTheoMaHang(cboMaHang.SelectedValue);

            var dr = cboMaHang.SelectedRow;
            if (dr != null)
            {
                var zDVT = CoreCols.GetString("DVT", dr).ToText();
                cboDVT.SelectedValue = zDVT;
                TCMain.SelectedTab = tabTonKho;
                LoadTK(cboMaHang.SelectedValue);
            }
        }

        /// <summary>
        /// Passes the LoaiCT 'DHM' set by LoadDHM's query, together with the row's ID1.
        /// </summary>
        private void gDHM_DoubleClick(object sender, EventArgs e)
        {
            string zLoaiCT = gDHM.GetValueString("LoaiCT", "");
            var strID1 = gDHM.ID1;

            ViewProvider.Instance?.ShowChungTu(zLoaiCT, strID1);
        }

        /// <summary>
        /// Passes the LoaiCT 'DHB' set by LoadDHB's query, together with the row's ID1.
        /// </summary>
        private void gDHB_DoubleClick(object sender, EventArgs e)
        {
            string zLoaiCT = gDHB.GetValueString("LoaiCT", "");
            var strID1 = gDHB.ID1;

            ViewProvider.Instance?.ShowChungTu(zLoaiCT, strID1);
        }


        
        /// <summary>
        /// An empty MaHang leaves Mahangs and the picker as they were, but still assigns the empty
        /// value and runs the change handler.
        /// </summary>
        private void gTK_DoubleClick(object sender, EventArgs e)
        {
            var mahang = CoreCols.GetString(Cols.MaHang, gTK);
            // Leaving list mode lets the reload fetch the picked code alone, and shows the picker again.
            if (!string.IsNullOrEmpty(mahang))
            {
                Mahangs = null;
                cboMaHang.Visible = true;
            }
            cboMaHang.SelectedValue = mahang;
            // The handler is called directly so that the unit list, tab and stock grid follow the
            // new code.
            cboMaHang_aaItemChanged(sender, e);
        }

        private void gTK_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A true result from OnFormCancelClose keeps the form open; OnAfterClose runs only when
        /// closing goes ahead.
        /// </summary>
        private void S10F_Onhand_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OnFormCancelClose(sender, e))
                e.Cancel = true;
            else
                OnAfterClose();
        }


        /// <summary>
        /// Passes every row selected in gTK, with Multi true, to aaItemSelected subscribers, then
        /// closes the form even when there are no subscribers.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            List<DataRow> zdr = gTK.SelectedRows;

            aaItemSelected?.Invoke(zdr, true);
            Close();
        }

        /// <summary>
        /// Reloads stock with no code argument, so the picker's item is not passed and only
        /// Mahangs, if set, filters the query.
        /// </summary>
        private void chkShowLotDate_CheckedChanged(object sender, EventArgs e)
        {
            LoadTK();
        }

        /// <summary>
        /// Same reload as the lot option.
        /// </summary>
        private void chkShowViTriKho_CheckedChanged(object sender, EventArgs e)
        {
            LoadTK();
        }
    }
}
