/*
 * Defines the sales-detail-by-invoice report over S10S_BaoCaoChiTietHangBanTheoHoaDon, with
 * subtotals on quantity, discount, tax and amount columns and a customer filter. It also holds
 * OnExport, which reshapes the grid's table so that each invoice's number, date and total appear
 * only once.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;
using System.Data;
using System;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Chi tiết hàng bán theo hóa đơn
    /// </summary>
    [MenuForm("lblS228_BCChiTietHangBanTheoHoaDon", "S10F_BC_ChiTietHangBanTheoHoaDon")]
    public class BcChiTietBanTheoHoaDonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BaoCaoChiTietHangBanTheoHoaDon") // Special report store.
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols("SoLuong", "TienCK", "TienCK2", "CKHoaDon", "TienThue", "ThanhTien")
                .ComboMaKH()
                 ;
        }

        /// <summary>
        /// Works on a copy, so the grid's own table is left as it is, and returns null for an empty
        /// grid. Each run of adjacent rows with the same SoHoaDon is treated as one invoice, and
        /// only the first row of a run gets TongHoaDon. Example: rows A 100, A 50, B 30 give row
        /// one 150, row two blank SoHoaDon and NgayHT with no total, and row three 30.
        /// </summary>
        private DataTable OnExport(AdaGrid g)
        {
            if (g.IsEmpty)
                return null;
            var dt = g.Table.Copy();
            var so_ct = "SoHoaDon";
            DataUtil.AddColumn(dt, "TongHoaDon", typeof(double));

            Func<DataTable, string, double> tongct = (dtExcel, SoHoaDon) =>
            {
                double TongHoaDon = 0;
                // Doubles single quotes so the number forms a valid string literal in the Select
                // filter, and treats null as empty. The sum covers every row in the table that
                // still carries this number, whether adjacent or not.
                var rows = dtExcel.Select("SoHoaDon = '" + (SoHoaDon ?? "").Replace("'", "''") + "'");
                if (rows.Length > 0)
                {
                    foreach (var dr in rows)
                    {
                        TongHoaDon += CoreCols.GetDouble("ThanhTien", dr);
                    }
                }

                return TongHoaDon;
            };

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var r = dt.Rows[i];
                var soct = CoreCols.GetString(so_ct, r);

                var tongA = tongct(dt, soct);
                CoreCols.SetValue("TongHoaDon", r, tongA);

                // The last row has no following rows to blank.
                if (i + 1 >= dt.Rows.Count) break;

                int j = i + 1;
                for (; j < dt.Rows.Count; j++)
                {
                    DataRow nextRow = dt.Rows[j];
                    if (soct.Equals(CoreCols.GetString(so_ct, nextRow)))
                    {
                        CoreCols.SetValue("NgayHT", nextRow, DBNull.Value);
                        CoreCols.SetValue("SoHoaDon", nextRow, "");
                    }
                    else
                    {
                        break;
                    }
                }

                // Skips past the run just blanked; the loop's i++ then lands on the first row of
                // the next invoice.
                i = j - 1;
            }
            return dt;

        }

    }
}
