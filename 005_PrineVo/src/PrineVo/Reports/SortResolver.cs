/*
 * Builds the text of a SQL ORDER BY clause from a grid column name and a sort direction, for
 * either the list query or, when isDetail is set, the detail query. Names that fail the identifier
 * check fall back to a fixed default order. NgayLap gets its own ordering, known names map to
 * fixed expressions, and any other name is prefixed with a table alias. For every name except
 * NgayLap, the default order is appended as tiebreakers.
 */
using System;
using System.Text.RegularExpressions;

namespace PrineVo.Reports
{
    public static class SortResolver
    {
        /// <summary>
        /// Allows only letters, digits and underscore, so a name that passes contains no spaces,
        /// brackets or quotes and can be wrapped in brackets directly.
        /// </summary>
        private static readonly Regex ValidIdentifierRegex = new Regex("^[a-zA-Z0-9_]+$", RegexOptions.Compiled);

        public static string ResolveOrderBy(string columnName, bool descending, bool isDetail = false)
        {
            string dir = descending ? "DESC" : "ASC";
            string defaultOrder = isDetail ? "a.NgayLap DESC, a.ID1 DESC, b.ID ASC" : "a.NgayLap DESC, a.ID1 DESC";

            // Empty names, and names containing any other character such as a space or a bracket,
            // use the default order and ignore descending.
            if (string.IsNullOrWhiteSpace(columnName) || !ValidIdentifierRegex.IsMatch(columnName.Trim()))
            {
                return defaultOrder;
            }

            // The name is trimmed once here, so " SoCT " maps the same way as SoCT.
            string colName = columnName.Trim();

            // NgayLap -> a.NgayLap rồi a.ID1 cùng chiều.
            if (string.Equals(colName, "NgayLap", StringComparison.OrdinalIgnoreCase))
            {
                // Both columns follow the requested direction, while b.ID stays ascending in
                // detail mode. Returning here avoids appending the default order, which would
                // repeat a.NgayLap.
                return isDetail ? $"a.NgayLap {dir}, a.ID1 {dir}, b.ID ASC" : $"a.NgayLap {dir}, a.ID1 {dir}";
            }

            string mappedCol;
            // Matching ignores case because the name is upper-cased first.
            switch (colName.ToUpperInvariant())
            {
                case "TENKH":
                    // The TENKH expression uses alias c in detail mode and alias b in list mode.
                    mappedCol = isDetail ? "ISNULL(c.TenKH_V, a.TenKH)" : "ISNULL(b.TenKH_V, a.TenKH)";
                    break;
                case "TENHANG":
                    mappedCol = "ISNULL(e.TenHang_V, b.TenHang2)";
                    break;
                case "SOHD":
                // Both names sort by a.ID2.
                case "SOCT":
                    mappedCol = "a.ID2";
                    break;
                case "TENTRANGTHAI":
                    mappedCol = "a.TrangThaiCT";
                    break;
                case "NVKINHDOANH":
                    mappedCol = "a.MaNVKD";
                    break;
                case "NVLAPPHIEU":
                    mappedCol = "a.MaNVLap";
                    break;
                case "TENDVT":
                    mappedCol = "dvt.TenDVT";
                    break;
                case "TENNHOMKH":
                    mappedCol = isDetail ? "c.TenNhom_V" : "b.TenNhom_V";
                    break;
                default:
                    // Chi tiết: cột hàng hóa -> e., cột dòng chi tiết -> b.; còn lại -> a.
                    if (isDetail && IsHangHoaColumn(colName))
                    {
                        mappedCol = $"e.[{colName}]";
                    }
                    else if (isDetail && IsDetailItemColumn(colName))
                    {
                        mappedCol = $"b.[{colName}]";
                    }
                    else
                    {
                        mappedCol = $"a.[{colName}]";
                    }
                    break;
            }

            // For example, SoLuong descending in detail mode gives b.[SoLuong] DESC, a.NgayLap
            // DESC, a.ID1 DESC, b.ID ASC; in list mode it gives a.[SoLuong] DESC, a.NgayLap DESC,
            // a.ID1 DESC.
            return $"{mappedCol} {dir}, {defaultOrder}";
        }

        /// <summary>
        /// In detail mode, names in this list are qualified with b.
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
        /// In detail mode, names in this list are qualified with e., and this check runs before
        /// IsDetailItemColumn.
        /// </summary>
        private static bool IsHangHoaColumn(string name)
        {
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
