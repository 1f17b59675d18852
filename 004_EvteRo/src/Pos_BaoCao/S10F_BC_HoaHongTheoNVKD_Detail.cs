/*
 * Shows one salesperson's documents for a date range in three grids on tabs, and exports the
 * selected tab's grid to an .xlsx file. The constructor stores the employee code and date bounds,
 * and each Load method uses them to query one grid's data. The form's load event fills the first
 * grid, and later tab changes refill the grid of the tab being shown. Each refill queries again,
 * with no caching.
 */
using PrineVo;
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo.ImportExport;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_HoaHongTheoNVKD_Detail : SydaraForm
    {
        private string MaNV;
        private DateTime TuNgay;
        /// <summary>
        /// Holds the day after the chosen end date, so it works as an exclusive upper bound.
        /// </summary>
        private DateTime DenNgay;
        public S10F_BC_HoaHongTheoNVKD_Detail(string sMaNV, string sTenNV, DateTime dTuNgay, DateTime dDenNgay)
        {
            InitializeComponent();
            MaNV = sMaNV;
            this.TuNgay = dTuNgay;
            // Adding a day lets the filter "NgayLap < DenNgay" keep the whole last day. For
            // example, an end date of 31 Mar becomes 1 Apr 00:00, so an entry at 31 Mar 17:00 is
            // still included.
            this.DenNgay = dDenNgay.AddDays(1);
            lblMaNV.Text = "Mã NV: " + sMaNV;
            lblTenNV.Text = "Tên NV: " + sTenNV.ToString();
        }

        private void LoadPTT()
        {
            DataTable oTablePTT = PrineVo.Db.FetchTable("S10S_BCHHNVKD_ShowPT",
                                                "@TuNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay),
                                                "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                                                "@SalespersonID", System.Data.SqlDbType.NVarChar, MaNV,
                                                "@Type", System.Data.SqlDbType.NVarChar, "0",
                                                "@lang", System.Data.SqlDbType.NVarChar, lg);

            // Redraw stays off until the data source and format are set, so the grid repaints once
            // instead of at each step.
            gPTT.Redraw = false;
            // Subtotal columns are declared before the DataSource is assigned.
            gPTT.WithSubTotalCols("TongThanhToan","TongTien");
            gPTT.DataSource = oTablePTT;
            gPTT.SetFormatGrid("S05F_BK_PhieuThuTien.g", 0);
            gPTT.Redraw = true;
        }

        private void LoadHDB()
        {
            DataTable oTableHDB = PrineVo.Db.ProcDataReader("S10S_BCHHNVKD_ShowHD",
                                                "@TuNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay),
                                                "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                                                "@SalespersonID", System.Data.SqlDbType.NVarChar, MaNV,
                                                "@Type", System.Data.SqlDbType.NVarChar, "0",
                                                "@lang", System.Data.SqlDbType.NVarChar, lg);

            gHDB.Redraw = false;
            gHDB.WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien", "DoanhThuHH");
            gHDB.DataSource = oTableHDB;
            gHDB.SetFormatGrid(this.Name + ".gHDB",3);
            gHDB.Redraw = true; 
        }

        private void LoadPTH()
        {
            using (var exec = new WelteRex.DbExecutor())
            {
                gPTH.Redraw = false;
                // Doubling single quotes keeps the code inside the SQL string literal, so O'Ha
                // becomes O''Ha. A null code becomes an empty string.
                var maNVSql = (MaNV ?? string.Empty).Replace("'", "''");
                var cQ = $@"SELECT* FROM dbo.S04T_PhieuTraHangKH_INFO 
                            where MaNVKD = '{maNVSql}' and NgayLap >= '{DateUtils.SqlValue(TuNgay)}' and NgayLap < '{DateUtils.SqlValue(DenNgay)}' ";
                gPTH.WithSubTotalCols("TienHang", "TongTien");
                gPTH.DataSource = exec.ExecQuery_ReturnTable(cQ);
                gPTH.SetFormatGrid("S04F_BK_PhieuTraHangKH.g", 3);
                gPTH.Redraw = true;
            }
        }

        private void TruyVanChungTu_Load(object sender, EventArgs e)
        {
            // Any exception from the first load is caught and ignored, so the form still opens
            // with an empty grid.
            try
            {
                LoadHDB();
                TCMain.SelectedTab = tabHDB;
            }
            catch { }
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected tab's grid is queried again on every switch, so it shows current data.
            // Exceptions raised here are not caught.
            if (TCMain.SelectedTab == tabHDB)
            {
                LoadHDB();
            }
            else if (TCMain.SelectedTab == tabPTT)
            {
                LoadPTT();
            }
            else if (TCMain.SelectedTab == tabPTH)
            {
                LoadPTH();
            }
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            // Only the selected tab's grid is exported.
            if (TCMain.SelectedTab == tabHDB)
            {
                ExportUtils.ExportXlsx(gHDB);
            }
            else if (TCMain.SelectedTab == tabPTT)
            {
                ExportUtils.ExportXlsx(gPTT);
            }
            else if (TCMain.SelectedTab == tabPTH)
            {
                ExportUtils.ExportXlsx(gPTH);
            }
        }
    }
}
