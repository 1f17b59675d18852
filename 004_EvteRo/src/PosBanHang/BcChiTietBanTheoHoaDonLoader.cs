/*
 * Defines the detailed sales-by-invoice report, with customer filter and subtotals. It also has an
 * export step that works on a copy of the grid. The step adds a TongHoaDon column holding each
 * invoice's ThanhTien total, and blanks the number and date on repeated lines so each invoice's
 * header appears once.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS228_BCChiTietHangBanTheoHoaDon", "S10F_BC_ChiTietHangBanTheoHoaDon")]
    public class BcChiTietBanTheoHoaDonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BaoCaoChiTietHangBanTheoHoaDon")
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols("SoLuong", "TienCK", "TienCK2", "CKHoaDon", "TienThue", "ThanhTien")
                .ComboMaKH("MaKH", "Khách hàng");
        }
        /// <summary>
        /// Rows are expected to be grouped by SoHoaDon, so each run of equal numbers is one
        /// invoice. Example: rows HD1 100, HD1 50, HD2 30 give TongHoaDon 150 on the first row, a
        /// blank number and date on the second, and 30 on the third.
        /// </summary>
        DataTable OnExport(AdaGrid g)
        {
            // An empty grid yields null rather than a table.
            if (g.IsEmpty) return null;
            DataTable dt = g.Table.Copy();
            DataUtil.AddColumn(dt, "TongHoaDon", typeof(double));
            int i = 0;
            Func<DataTable, string, double> foundSoHoaDon = delegate (DataTable dtExcel, string SoHoaDon)
            {
                double Tong = 0;
                // Single quotes are doubled so the number stays one literal in the Select filter.
                // The sum covers every row that still carries this number, not only the current
                // run.
                var foundRows = dtExcel.Select("SoHoaDon = '" + SoHoaDon?.Replace("'", "''") + "'");
                if (foundRows.Length != 0)
                {
                    foreach (var item in foundRows)
                    {
                        Tong += CoreCols.GetDouble("ThanhTien", item);
                    }
                }
                return Tong;

            };
            for (; i < dt.Rows.Count; i++)
            {
                var row = dt.Rows[i];

                string value = CoreCols.GetString("SoHoaDon", row);
                double Tong = foundSoHoaDon(dt, value);
                CoreCols.SetValue("TongHoaDon", row, Tong);
                // On the last row nothing follows to blank, so the loop stops here.
                if (i >= dt.Rows.Count - 1) break;
                // Stays at Count when every remaining row matches, which ends the outer loop after
                // the jump below.
                var next = dt.Rows.Count;
                for (var j = i + 1; j < dt.Rows.Count; j++)
                {
                    var row1 = dt.Rows[j];
                    if (value.Equals(CoreCols.GetString("SoHoaDon", row1)))
                    {
                        CoreCols.SetValue("NgayHT", row1, DBNull.Value);
                        CoreCols.SetValue("SoHoaDon", row1, "");
                    }
                    else
                    {
                        next = j;
                        break;
                    }
                }
                // Minus one because the for step adds one, landing on the first row of the next
                // invoice.
                i = next - 1;
            }
            return dt;
        }

    }
}
