/*
 * A report form that fills a grid from a stored procedure using the filter panel's values (date
 * range, customer, contract, document and invoice numbers, paid/all choice). F6 loads the grid, F8
 * exports it to an xlsx file, F9 prints it, and double-clicking a row opens that row's document
 * through a lookup table.
 */
using TalriRo;
using PrineVo;
using ValvaTix;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiThuTheoChungTuHD : SydaraFormBaoCao
    {
        public S10F_BC_CongNoPhaiThuTheoChungTuHD()
        {
            InitializeComponent();
        }

        private void S10F_BC_CongNoPhaiThuTheoChungTuHD_Load(object sender, EventArgs e)
        {
            // Subtotal columns are registered before any data is bound, so each load sums these
            // three columns.
            g.WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai");
            LoadData();
        }

        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty)
            {
                return;
            }

            // The workbook is named after the form's Name, so every export from this form uses the
            // same file name.
            XlsxExporter
               .WithFile($"{this.Name}.xlsx")
               .ExportBaoCao(this, null);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            DoDLVaoLuoi();
        }

        /// <summary>
        /// Only the customer combo gets aaInsertRowNull, so the contract combo is left without that
        /// setting.
        /// </summary>
        private void LoadData()
        {
            cboMaKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);
            cboMaKH.aaInsertRowNull = true;

            cboHopDong.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHopDong);
        }

        private DataTable GetList()
        {
            // A checked radHienThiDaThanhToanXong sends 0 for @HienthiHDdaTT, and the default
            // all-invoices choice sends 1. @TypeBC is always 0.
            return Db.FetchTable("S10S_BC_CongNoPhaiThu_TheoChungTuHD",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,
                "@MaHopDong", SqlDbType.NVarChar, cboHopDong.SelectedValue,
                "@SoPhieuNhap", SqlDbType.NVarChar, txtSoPhieu.Text,
                "@SoHoaDon", SqlDbType.NVarChar, txtSoHoaDon.Text,
                "@HienthiHDdaTT", SqlDbType.Int, radHienThiDaThanhToanXong.Checked ? 0 : 1,
                "@TypeBC", SqlDbType.Int, 0,
                "@lang", SqlDbType.NVarChar, lg
                );
        }

        private void DoDLVaoLuoi()
        {
            // Redrawing stays off while binding, merging and formatting, so the grid repaints once
            // at the end.
            g.Redraw = false;
            g.DataSource = GetList();
            g.Options.MergeAllCell = true;
            g.SetFormatGrid("", 0);

            g.Redraw = true;
        }

        private void PrintBC()
        {
            if (g.IsEmpty)
            {
                return;
            }

            this.ShowReport(g.Table);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty)
            {
                return;
            }

            string id2 = CoreCols.GetString("SoPhieuNhap", g);
            // A null document number becomes an empty string, and single quotes are doubled so the
            // value stays inside the SQL string literal.
            string safeId2 = (id2 ?? string.Empty).Replace("'", "''");
            DataTable dt = Db.QueryReturnTable($"select top 1 * from S10T_CongNoCT_PhaiThu where ID2='{safeId2}'");
            // If no matching ID2 row exists, nothing opens.
            if (dt == null || dt.Rows.Count == 0)
            {
                return;
            }
            DataRow dr = dt.Rows[0];
            // A missing LoaiCT or ID1 falls back to an empty string before both are passed to
            // ShowChungTu.
            string loaiCT = Fields.ToRowText(dr, "LoaiCT", "");
            string docNo = Fields.ToRowText(dr, "ID1", "");
            ShowChungTu(loaiCT, docNo);
        }
    }
}
