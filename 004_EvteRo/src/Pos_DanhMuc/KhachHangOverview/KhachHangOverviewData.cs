/*
 * Carries one customer's overview figures for a FromDate to ToDate period and supplies helpers
 * that read typed values out of loosely shaped DataRows. The four DataTable properties start as
 * empty tables, so readers get an empty table rather than null unless a caller assigns null. Each
 * helper returns a default (an empty string or zero) when the row is null, the column is absent or
 * the cell is DBNull. Otherwise it converts the cell with Convert, which throws on a value it
 * cannot convert.
 */
using System;
using System.Data;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    internal sealed class KhachHangOverviewData
    {
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public DataRow Profile { get; set; }
        public decimal TongDoanhSo { get; set; }
        public int SoGiaoDichDoanhSo { get; set; }
        public decimal TongDoanhSoAllTime { get; set; }
        public decimal TongDaThu { get; set; }
        public int SoGiaoDichThu { get; set; }
        public decimal TongThuAllTime { get; set; }
        public decimal TongDaChi { get; set; }
        public int SoGiaoDichChi { get; set; }
        public decimal TongChiAllTime { get; set; }
        public decimal ConNo { get; set; }
        public int SoHoaDonConNo { get; set; }
        public int SoDonHang { get; set; }
        public DataTable MonthlyRevenue { get; set; } = new DataTable();
        public DataTable TopItems { get; set; } = new DataTable();
        public DataTable DebtDocuments { get; set; } = new DataTable();
        public DataTable RecentTransactions { get; set; } = new DataTable();
    }

    internal static class KhachHangOverviewValue
    {
        public static string Text(DataRow row, string column)
        {
            return row != null && row.Table.Columns.Contains(column) &&
                !row.IsNull(column)
                    ? Convert.ToString(row[column])
                    : string.Empty;
        }

        /// <summary>
        /// For example, a row whose table lacks the requested column yields 0 instead of an
        /// exception.
        /// </summary>
        public static decimal Decimal(DataRow row, string column)
        {
            return row == null || !row.Table.Columns.Contains(column) ||
                row.IsNull(column)
                    ? decimal.Zero
                    : Convert.ToDecimal(row[column]);
        }

        public static int Int(DataRow row, string column)
        {
            return row == null || !row.Table.Columns.Contains(column) ||
                row.IsNull(column)
                    ? 0
                    : Convert.ToInt32(row[column]);
        }
    }
}
