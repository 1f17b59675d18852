/*
 * Builds the ORDER BY text for a report query from a column name and a sort direction. Known names
 * map to fixed expressions on the query's table aliases. Other valid identifiers are bracketed and
 * put on an alias chosen by two lookup helpers. isDetail switches between the header-only alias
 * layout and the detail one, and every result ends with the default date and ID order as a
 * tie-breaker.
 */
using System.Text.RegularExpressions;


namespace PrineVo.Reports
{
    public static class SortResolver
    {
        /// <summary>
        /// Only ASCII letters, digits and underscores match, so names with spaces, dots, brackets
        /// or quotes never reach the interpolated SQL below.
        /// </summary>
        private static readonly Regex ValidIdentifierRegex = new Regex("^[a-zA-Z0-9_]+$", RegexOptions.Compiled);
        public static string ResolveOrderBy(string columnName, bool descending, bool isDetail = false)
        {
            string sortDir = descending ? "DESC" : "ASC";

            // The default order is fixed descending and ignores the descending flag; detail mode
            // adds b.ID ASC as a last key.
            string defaultOrder = isDetail
                ? "a.NgayLap DESC, a.ID1 DESC, b.ID ASC" 
                : "a.NgayLap DESC, a.ID1 DESC";          

            // The check runs on the trimmed name, so "  SoCT " passes, while "a.NgayLap" fails on
            // its dot and returns only the default order.
            if (string.IsNullOrWhiteSpace(columnName) || !ValidIdentifierRegex.IsMatch(columnName.Trim()))
                return defaultOrder;

            string colName = columnName.Trim();

            // Matching ignores case, so "tenkh" and "TenKH" take the same branch.
            switch (colName.ToUpperInvariant())
            {
                case "NGAYLAP":
                    // The direction is applied to both the date and a.ID1; b.ID stays ascending in
                    // detail mode.
                    return isDetail
                        ? $"a.NgayLap {sortDir}, a.ID1 {sortDir}, b.ID ASC"
                        : $"a.NgayLap {sortDir}, a.ID1 {sortDir}";

                case "TENKH":
                    // The customer alias is c in detail mode and b otherwise; TenKH descending,
                    // not detail, gives "ISNULL(b.TenKH_V, a.TenKH) DESC, a.NgayLap DESC, a.ID1
                    // DESC".
                    return (isDetail ? "ISNULL(c.TenKH_V, a.TenKH)" : "ISNULL(b.TenKH_V, a.TenKH)") + $" {sortDir}, {defaultOrder}";
                case "TENHANG":
                    return "ISNULL(e.TenHang_V, b.TenHang2)" + $" {sortDir}, {defaultOrder}";

                // SoHD and SoCT both sort on a.ID2.
                case "SOHD":
                case "SOCT":
                    return $"a.ID2 {sortDir}, {defaultOrder}";

                case "TENTRANGTHAI":
                    return $"a.TrangThaiCT {sortDir}, {defaultOrder}";

                case "NVKINHDOANH":
                    return $"a.MaNVKD {sortDir}, {defaultOrder}";

                case "NVLAPPHIEU":
                    return $"a.MaNVLap {sortDir}, {defaultOrder}";

                case "TENDVT":
                    return $"dvt.TenDVT {sortDir}, {defaultOrder}";

                case "TENNHOMKH":

                    return (isDetail ? "c.TenNhom_V" : "b.TenNhom_V") + $" {sortDir}, {defaultOrder}";

                default:
                    // Ánh xạ tên cột vật lý theo Alias trong câu truy vấn
                    string fallbackAlias;
                    // The column keeps its trimmed casing inside brackets. In detail mode the
                    // goods list is checked before the line list, so "SoLuong" ascending gives
                    // "b.[SoLuong] ASC, a.NgayLap DESC, a.ID1 DESC, b.ID ASC".
                    if (isDetail)
                    {
                        if (IsHangHoaColumn(colName))
                        {
                            fallbackAlias = $"e.[{colName}]"; // Cột mở rộng hàng hóa gốc
                        }
                        else if (IsDetailItemColumn(colName))
                        {
                            fallbackAlias = $"b.[{colName}]"; // Cột dòng chi tiết
                        }
                        else
                        {
                            fallbackAlias = $"a.[{colName}]"; // Cột từ header CT
                        }
                    }
                    else
                    {
                        // Outside detail mode every unknown column goes on alias a.
                        fallbackAlias = $"a.[{colName}]";
                    }
                    return $"{fallbackAlias} {sortDir}, {defaultOrder}";
            }
        }

        /// <summary>
        /// True sends the column to alias b in detail mode; checked only after IsHangHoaColumn
        /// returns false.
        /// </summary>
        private static bool IsDetailItemColumn(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "ID":
                case "MAHANG":
                case "MABIENTHE":
                case "SOLUONG":
                case "DONGIA":
                case "GIABAN":
                case "GIAMUA":
                case "THANHTIEN":
                case "TIENVAT":
                case "TIENVATITEM":
                case "CK":
                case "CHIETKHAU":
                case "TIENHANG":
                case "IDLOT":
                case "MAMAU":
                case "MASIZE":
                case "MADVT":
                case "ROWORDER":
                case "TENHANG2":
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Danh sách tên các cột thuộc bảng hàng hóa
        /// </summary>
        private static bool IsHangHoaColumn(string name)
        {
            // Compared without case; true sends the column to alias e in detail mode.
            switch (name.ToUpperInvariant())
            {

                case "SLTONTOIDA":
                case "SLTONTOITHIEU":
                case "CHIEUDAI":
                case "CHIEURONG":
                case "CHIEUDAY":
                case "TRONGLUONG":
                case "KICHTHUOC":
                case "MAUSAC":
                case "MOTA":
                case "MODEL":
                case "ORIGIN":
                case "LABEL":
                case "NAMSX":
                case "QUICACH":
                case "MAHANG2":
                case "NHOMHANG":
                    return true;
                default:
                    return false;
            }
        }
    }
}
