/*
 * Lookup definitions for the broken-glass screens, covering stage, pane and cause. The stage list
 * comes from PhieuVoRepository and is refiltered by code through SXKinhLookupHelper.TheoMa. The
 * pane and cause pickers are grid lookups whose select handlers copy the chosen row's fields into
 * the current grid cell.
 */
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;
using EvteRo.PosSanXuat.Kinh;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Lookup công đoạn vỡ (lấy từ PhieuVoRepository.DsCongDoanVo)</summary>
    public sealed class LookupSxkCongDoanVo : LookupDefinition
    {
        public LookupSxkCongDoanVo()
        {
            // The method group is stored as is, so the stage table is rebuilt on every fetch. It
            // has to be assigned before the next line, where TheoMa reads FetchTable.
            this.FetchTable = PosSanXuat.Kinh.PhieuVoRepository.DsCongDoanVo;
            this.FetchByValue = SXKinhLookupHelper.TheoMa(FetchTable);
            this.ColumnHeaders = "Mã|Công đoạn";
            this.ColumnWidths = "100|200";
        }
    }

    /// <summary>Lookup grid: tấm kính (lệnh SX kính)</summary>
    public sealed class LookupGridSxkTamVo : LookupDefinition
    {
        public LookupGridSxkTamVo()
        {
            // Returns at most 3000 panes, highest ID first, that have DaVo = 0 and belong to an
            // order whose TrangThai is not 9. KichThuoc joins length and width using thousand
            // separators and up to three decimals, and a NULL side shows as 0. For example, 1200.5
            // and 800 give "1,200.5 × 800" under an English session culture.
            this.SQL = "SELECT TOP (3000) Code = t.MaTam, Name = l.SoLenh, KhachHang = k.TenKH_V, t.MaHang,\r\n"
                     + "    KichThuoc = FORMAT(ISNULL(t.DoDai, 0), N'#,##0.###') + N' × ' + FORMAT(ISNULL(t.DoRong, 0), N'#,##0.###'),\r\n"
                     + "    TamID = t.ID, t.LenhID, t.DoDai, t.DoRong, t.M2, t.TT_Cat, t.TT_Mai, t.TT_Khoan, t.TT_Toi, t.TT_DongKien\r\n"
                     + "FROM dbo.S06T_LSXKinh_Tam t WITH (NOLOCK)\r\n"
                     + "    INNER JOIN dbo.S06T_LSXKinh l WITH (NOLOCK) ON l.ID = t.LenhID\r\n"
                     + "    LEFT JOIN dbo.S00T_KhachHang k WITH (NOLOCK) ON k.MaKH = l.MaKH\r\n"
                     + "WHERE t.DaVo = 0 AND l.TrangThai <> 9\r\n"
                     + "ORDER BY TamID DESC";
            // Only five columns are shown. The IDs, dimensions and TT_ columns stay in the row for
            // the select handler.
            this.ColumnNames = "Code|Name|KhachHang|MaHang|KichThuoc";
            this.ColumnHeaders = "Mã tấm|Lệnh SX|Khách hàng|Loại kính|Kích thước";
            this.ColumnWidths = "120|120|200|120|130";
            this.ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            this.OnFlatGridSelect = (cbo, row) =>
            {
                var cell = cbo.CurrentGridData;
                // Unlike the cause lookup, picking the blank row changes nothing here, so the cell
                // keeps the previous pane's values.
                if (cell == null || row == null) return;
                cell.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaTam", cell, CoreCols.GetString("Code", row));
                CoreCols.SetValue("TamID", cell, CoreCols.GetLong("TamID", row));
                CoreCols.SetValue("LenhID", cell, CoreCols.GetLong("LenhID", row));
                CoreCols.SetValue("SoLenh", cell, CoreCols.GetString("Name", row));
                CoreCols.SetValue("TenKH", cell, CoreCols.GetString("KhachHang", row));
                CoreCols.SetValue("MaHang", cell, CoreCols.GetString("MaHang", row));
                CoreCols.SetValue("KichThuoc", cell, CoreCols.GetString("KichThuoc", row));
                CoreCols.SetValue("DoDai", cell, CoreCols.GetDouble("DoDai", row));
                CoreCols.SetValue("DoRong", cell, CoreCols.GetDouble("DoRong", row));
                CoreCols.SetValue("M2", cell, CoreCols.GetDouble("M2", row));
                // DaQua is worked out by PhieuVoRepository from the whole selected row, not from a
                // single column.
                CoreCols.SetValue("DaQua", cell, PosSanXuat.Kinh.PhieuVoRepository.DaQua(row));
            };
        }
    }

    /// <summary>Nguyên nhân vỡ</summary>
    public sealed class LookupGridSxkNguyenNhanVo : LookupDefinition
    {
        public LookupGridSxkNguyenNhanVo()
        {
            // MaNN and STT are returned for the ORDER BY, which a search or the list's fetch puts
            // outside this query; ColumnNames keeps them hidden.
            this.SQL = "SELECT Code = MaNN, Name = TenNN, MaNN, STT\r\n"
                     + "FROM dbo.S06T_SXK_NguyenNhanVo WITH (NOLOCK)\r\n"
                     + "WHERE SuDung = 1\r\n"
                     + "ORDER BY ISNULL(STT, 9999), MaNN";
            this.ColumnNames = "Code|Name";
            this.ColumnHeaders = "Mã|Nguyên nhân";
            this.ColumnWidths = "90|240";
            this.ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            this.OnFlatGridSelect = (cbo, row) =>
            {
                var cell = cbo.CurrentGridData;
                if (cell == null) return;
                // A blank row clears MaNN and TenNN as well as the editor text.
                var code = row == null ? string.Empty : CoreCols.GetString("Code", row);
                cell.EditorText = code;
                CoreCols.SetValue("MaNN", cell, code);
                CoreCols.SetValue("TenNN", cell, row == null ? string.Empty : CoreCols.GetString("Name", row));
            };
        }
    }
}
