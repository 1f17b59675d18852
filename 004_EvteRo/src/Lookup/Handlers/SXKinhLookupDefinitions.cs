/*
 * Lookup definitions for the glass-production screens: a sales-invoice picker, fixed priority and
 * cutting-stage lists, and a production-route picker for grid cells. The in-memory lists get their
 * by-value lookup from SXKinhLookupHelper.TheoMa, which refilters the same FetchTable. The route
 * picker's select handler copies the chosen route's code and flags into the current grid cell.
 */
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Lookup hóa đơn bán cho SXK (bảng lệnh SX kính)</summary>
    public sealed class LookupSxkHoaDon : LookupDefinition
    {
        public LookupSxkHoaDon()
        {
            // Lists only invoices that are not cancelled (a NULL Huy counts as 0) and have at
            // least one live item with positive DoDai and DoRong, newest first. The customer name
            // falls back to the customer master when the invoice's own name is NULL or empty.
            // LenhSX shows a linked SoLenh whose TrangThai is not 9, or NULL when there is none.
            this.SQL = "SELECT Code = h.ID1, Name = h.ID2, KhachHang = COALESCE(NULLIF(h.TenKH, N''), k.TenKH_V), NgayLap = h.NgayLap,\r\n"
                     + "    NgayGiao = h.NgayGiaoHang,\r\n"
                     + "    LenhSX = (SELECT TOP(1) l.SoLenh FROM dbo.S06T_LSXKinh l WITH (NOLOCK) WHERE l.ID1HD = h.ID1 AND l.TrangThai <> 9)\r\n"
                     + "FROM dbo.S04T_HOADONBAN_INFO h WITH (NOLOCK)\r\n"
                     + "    LEFT JOIN dbo.S00T_KhachHang k WITH (NOLOCK) ON k.MaKH = h.MaKH\r\n"
                     + "WHERE ISNULL(h.Huy, 0) = 0\r\n"
                     + "    AND (@strFilter = N'' OR h.ID2 LIKE @strFilter OR h.TenKH LIKE @strFilter OR k.TenKH_V LIKE @strFilter)\r\n"
                     + "    AND EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK)\r\n"
                     + "                WHERE i.ID1 = h.ID1 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.DoDai, 0) > 0 AND ISNULL(i.DoRong, 0) > 0)\r\n"
                     + "ORDER BY NgayLap DESC, Name DESC";
            this.ColumnNames = "Code|Name|KhachHang|NgayLap|NgayGiao|LenhSX";
            this.ColumnHeaders = "ID|Số hóa đơn|Khách hàng|Ngày lập|Ngày giao|Lệnh SX";
            // The width of 0 keeps the ID column out of sight while Code still carries it.
            this.ColumnWidths = "0|120|220|90|90|120";
            this.ConfigureForm = cbo => cbo.aaInsertRowNull = true;
        }
    }

    /// <summary>Lookup ưu tiên lệnh SX</summary>
    public sealed class LookupSxkUuTien : LookupDefinition
    {
        public LookupSxkUuTien()
        {
            // Two fixed rows: code "0" is Thường and code "1" is Gấp.
            this.FetchTable = () => DbFuncs.DtCodeName("0", "Thường", "1", "Gấp");
            // TheoMa receives the delegate FetchTable holds at this moment, so FetchTable must be
            // assigned first. Each by-value lookup rebuilds the table and keeps the rows whose
            // Code matches, ignoring case.
            this.FetchByValue = SXKinhLookupHelper.TheoMa(FetchTable);
            this.ColumnHeaders = "Mã|Ưu tiên";
            this.ColumnWidths = "50|160";
        }
    }

    /// <summary>Lookup công đoạn cắt (từ domain)</summary>
    public sealed class LookupSxkCongDoan : LookupDefinition
    {
        public LookupSxkCongDoan()
        {
            this.FetchTable = () =>
            {
                var t = new DataTable();
                t.Columns.Add("Code", typeof(string));
                t.Columns.Add("Name", typeof(string));
                // Rows follow the order of CongDoanKinh.TatCa, with Ma as Code and Ten as Name.
                foreach (var cd in PosSanXuat.Kinh.CongDoanKinh.TatCa) t.Rows.Add(cd.Ma, cd.Ten);
                return t;
            };
            this.FetchByValue = SXKinhLookupHelper.TheoMa(FetchTable);
            this.ColumnHeaders = "Mã|Công đoạn";
            this.ColumnWidths = "90|180";
        }
    }

    /// <summary>Trường lookup grid: quy trình SX</summary>
    public sealed class LookupGridSxkQuyTrinh : LookupDefinition
    {
        public LookupGridSxkQuyTrinh()
        {
            // The raw CanMai, CanKhoan and CanToi flags are selected beside the check-mark columns
            // because the select handler copies them. ISNULL(STT, 9999) puts unnumbered routes
            // after numbered ones; MaQT and STT are returned for it, as a search or the list's
            // fetch puts the ORDER BY outside this query.
            this.SQL = "SELECT Code = MaQT, Name = TenQT, MaQT, STT, CanMai, CanKhoan, CanToi,\r\n"
                     + "    Mai = CASE WHEN CanMai = 1 THEN N'✓' ELSE N'' END,\r\n"
                     + "    Khoan = CASE WHEN CanKhoan = 1 THEN N'✓' ELSE N'' END,\r\n"
                     + "    Toi = CASE WHEN CanToi = 1 THEN N'✓' ELSE N'' END\r\n"
                     + "FROM dbo.S06T_SXK_QuyTrinh WITH (NOLOCK)\r\n"
                     + "WHERE SuDung = 1\r\n"
                     + "ORDER BY ISNULL(STT, 9999), MaQT";
            this.ColumnNames = "Code|Name|Mai|Khoan|Toi";
            this.ColumnHeaders = "Mã|Quy trình|Mài|Khoan|Tôi";
            this.ColumnWidths = "90|260|50|60|50";
            this.ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            this.OnFlatGridSelect = (cbo, row) =>
            {
                var cell = cbo.CurrentGridData;
                if (cell == null) return;
                // Picking the blank row clears the editor text and CongDoanSX but leaves CanMai,
                // CanKhoan and CanToi as they were. A real pick copies those flags, with false as
                // the fallback.
                var code = row == null ? string.Empty : CoreCols.GetString("Code", row);
                cell.EditorText = code;
                CoreCols.SetValue("CongDoanSX", cell, code);
                if (row != null)
                {
                    CoreCols.SetValue("CanMai", cell, CoreCols.GetBool("CanMai", row, false));
                    CoreCols.SetValue("CanKhoan", cell, CoreCols.GetBool("CanKhoan", row, false));
                    CoreCols.SetValue("CanToi", cell, CoreCols.GetBool("CanToi", row, false));
                }
            };
        }
    }
}
