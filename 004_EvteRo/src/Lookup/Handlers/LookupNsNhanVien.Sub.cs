/*
 * Defines the human-resources lookups. Each class fills its base-class settings in its
 * constructor, in one of two ways. In the first, an SQL query with ColumnNames is paired with
 * flat-grid hooks that write the picked row into the current grid row. In the second, a FetchTable
 * delegate reads a system value list, runs a query, or builds a fixed code/name table, and
 * FetchByValue is then made by NhanSuLookupHelper.TheoMa from that same delegate. The SQL lookups
 * differ in whether they offer an empty row and in whether a null selection blanks the cell or
 * leaves it alone.
 */
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Core;
using DataFuncs = PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>Lookup tìm Nhân viên theo Mã / Tên / Bộ phận (Luoi flavor).</summary>
    public sealed class LookupNsNhanVienLuoi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsNhanVienLuoi()
        {
            // A row counts as staff when IsNV is 1 or bit 1 of LoaiKH is set, and is dropped when
            // Huy is set or SuDung is 0. A null SuDung counts as 1; a null IsNV, LoaiKH or Huy
            // counts as 0. For example, LoaiKH = 3 gives 3 & 1 = 1, so that row qualifies, while
            // LoaiKH = 2 gives 0. The LEFT JOIN keeps employees who have no department, and their
            // BoPhan is null.
            SQL =
                "SELECT Code = k.MaKH, Name = k.TenKH_V, BoPhan = bp.TenBoPhan_V\r\n" +
                "FROM dbo.S00T_KhachHang k WITH (NOLOCK)\r\n" +
                "    LEFT JOIN dbo.S00T_BoPhan bp WITH (NOLOCK) ON bp.MaBoPhan = k.MaBoPhan\r\n" +
                "WHERE (ISNULL(k.IsNV, 0) = 1 OR (ISNULL(k.LoaiKH, 0) & 1) = 1) AND ISNULL(k.Huy, 0) = 0 AND ISNULL(k.SuDung, 1) = 1\r\n" +
                "ORDER BY Code";
            ColumnNames = "Code|Name|BoPhan";
            ColumnHeaders = "Mã NV|Họ tên|Bộ phận";
            ColumnWidths = "100|220|160";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                // No empty row is offered here, and the select handler below also ignores a null
                // row, so this lookup never writes blanks into the grid.
                cbo.aaInsertRowNull = false;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                // Nothing is written unless both a current grid row and a picked row exist.
                IGridData gd = editor.CurrentGridData;
                if (gd == null || row == null) return;
                // Code goes to the editor text and Name to TenNV; BoPhan is only shown in the list
                // and is not copied.
                gd.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenNV", gd, CoreCols.GetString("Name", row));
            };
        }
    }

    /// <summary>Lookup tìm Bộ phận (Luoi flavor).</summary>
    public sealed class LookupNsBoPhanLuoi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsBoPhanLuoi()
        {
            // Lists every department with no status filter, sorted by code.
            SQL = "SELECT Code = MaBoPhan, Name = TenBoPhan_V FROM dbo.S00T_BoPhan WITH (NOLOCK) ORDER BY MaBoPhan";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã bộ phận|Tên bộ phận";
            ColumnWidths = "120|240";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = true;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                IGridData gd = editor.CurrentGridData;
                if (gd == null) return;
                // A null row blanks both the cell and TenBoPhanMoi. Together with the empty row
                // enabled above, this lets the department be unset.
                gd.EditorText = (row == null) ? "" : CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenBoPhanMoi", gd, (row == null) ? "" : CoreCols.GetString("Name", row));
            };
        }
    }

    public sealed class LookupNsTrangThaiQD : Sydara.Lookups.LookupDefinition
    {
        public LookupNsTrangThaiQD()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_TrangThaiQD");
            // TheoMa gets the same delegate that was just assigned to FetchTable, so the list and
            // the lookup by value use one source.
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Trạng thái";
            ColumnWidths = "60|180";
        }
    }

    public sealed class LookupNsLyDoZenvitiaDutHD : Sydara.Lookups.LookupDefinition
    {
        public LookupNsLyDoZenvitiaDutHD()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_LyDoZenvitiaDutHD");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Lý do";
            ColumnWidths = "70|260";
        }
    }

    public sealed class LookupNsTinhTrangHD : Sydara.Lookups.LookupDefinition
    {
        public LookupNsTinhTrangHD()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_TrangThaiHD");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Tình trạng";
            ColumnWidths = "70|200";
        }
    }

    public sealed class LookupNsGioiTinh : Sydara.Lookups.LookupDefinition
    {
        public LookupNsGioiTinh()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_GioiTinh");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Giới tính";
            ColumnWidths = "80|160";
        }
    }

    public sealed class LookupNsLoaiKhoan : Sydara.Lookups.LookupDefinition
    {
        public LookupNsLoaiKhoan()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_LoaiKhoan");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Loại";
            ColumnWidths = "80|200";
        }
    }

    public sealed class LookupNsNhomCong : Sydara.Lookups.LookupDefinition
    {
        public LookupNsNhomCong()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_NhomCong");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Nhóm";
            ColumnWidths = "80|200";
        }
    }

    public sealed class LookupNsKyHieuCong : Sydara.Lookups.LookupDefinition
    {
        public LookupNsKyHieuCong()
        {
            // Only symbols with SuDung = 1 are listed, and a null SuDung fails this test. A null
            // STT sorts as 9999, so unnumbered symbols come after numbered ones, with ties ordered
            // by code. STT is fetched but is not among the shown columns.
            SQL =
                "SELECT Code = KyHieu, Name = TenKyHieu, STT\r\n" +
                "FROM dbo.S13T_KyHieuCong WITH (NOLOCK)\r\n" +
                "WHERE SuDung = 1\r\n" +
                "ORDER BY ISNULL(STT, 9999), Code";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Ký hiệu|Diễn giải";
            ColumnWidths = "70|220";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = true;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                // Only EditorText is written; a null row writes an empty string.
                if (editor.CurrentGridData != null)
                    editor.CurrentGridData.EditorText = (row == null) ? "" : CoreCols.GetString("Code", row);
            };
        }
    }

    /// <summary>Lookup loại nghỉ trên đơn nghỉ — chỉ ký hiệu nghỉ (bỏ X, X2, P2, L).</summary>
    public sealed class LookupNsLoaiNghi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsLoaiNghi()
        {
            // Same table, SuDung filter and ordering as LookupNsKyHieuCong, without the four
            // listed symbols. The query runs through FetchTable, so FetchByValue below can reuse
            // it.
            FetchTable = () => PrineVo.Db.QueryReturnTable(
                "SELECT Code = KyHieu, Name = TenKyHieu\r\n" +
                "FROM dbo.S13T_KyHieuCong WITH (NOLOCK)\r\n" +
                "WHERE SuDung = 1 AND KyHieu NOT IN ('X', 'X2', 'P2', 'L')\r\n" +
                "ORDER BY ISNULL(STT, 9999), KyHieu");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Ký hiệu|Loại nghỉ";
            ColumnWidths = "80|240";
        }
    }

    public sealed class LookupNsLoaiChiTra : Sydara.Lookups.LookupDefinition
    {
        public LookupNsLoaiChiTra()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_LoaiChiTra");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Loại chi";
            ColumnWidths = "50|180";
        }
    }

    /// <summary>Lookup Quan hệ NPT — biến thể Luoi dùng S00F_GetListType('NS_QuanHeNPT','v').</summary>
    public sealed class LookupNsQuanHeNPTLuoi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsQuanHeNPTLuoi()
        {
            // The function is called with 'v' and must return columns named Code and Name to match
            // ColumnNames.
            SQL = "SELECT Code, Name FROM dbo.S00F_GetListType('NS_QuanHeNPT', 'v')";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã|Quan hệ";
            ColumnWidths = "60|200";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = true;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                IGridData gd = editor.CurrentGridData;
                if (gd == null) return;
                // A null row blanks the cell; this matches the empty row enabled above.
                gd.EditorText = (row == null) ? "" : CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LookupNsXemQuyetToan : Sydara.Lookups.LookupDefinition
    {
        public LookupNsXemQuyetToan()
        {
            // The arguments alternate code and name, which gives four fixed rows keyed TK, P1, P2
            // and P3, built in code instead of read from a table.
            FetchTable = () => PrineVo.DbFuncs.DtCodeName(
                "TK", "Tờ khai 05/QTT-TNCN",
                "P1", "Phụ lục 05-1 (cư trú, HĐLĐ)",
                "P2", "Phụ lục 05-2 (không cư trú / 10%)",
                "P3", "Phụ lục 05-3 (người phụ thuộc)");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Phần";
            ColumnWidths = "40|260";
        }
    }

    public sealed class LookupNsLoaiKyKhai : Sydara.Lookups.LookupDefinition
    {
        public LookupNsLoaiKyKhai()
        {
            // Two fixed rows, Q and T, built the same way.
            FetchTable = () => PrineVo.DbFuncs.DtCodeName(
                "Q", "Quý",
                "T", "Tháng");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Kỳ khai";
            ColumnWidths = "40|120";
        }
    }

    /// <summary>Lookup Diện khấu trừ — biến thể Luoi dùng S00F_GetListType('NS_DienKhauTru','v').</summary>
    public sealed class LookupNsDienKhauTruLuoi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsDienKhauTruLuoi()
        {
            // Same source pattern as LookupNsQuanHeNPTLuoi, but with no empty row, and a null
            // selection leaves the cell unchanged.
            SQL = "SELECT Code, Name FROM dbo.S00F_GetListType('NS_DienKhauTru', 'v')";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã|Diện khấu trừ";
            ColumnWidths = "50|240";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = false;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                IGridData gd = editor.CurrentGridData;
                if (gd == null || row == null) return;
                gd.EditorText = CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LookupNsBuoiNghi : Sydara.Lookups.LookupDefinition
    {
        public LookupNsBuoiNghi()
        {
            FetchTable = () => DataFuncs.SysList.GetValueList("NS_BuoiNghi");
            FetchByValue = NhanSuLookupHelper.TheoMa(FetchTable);
            ColumnHeaders = "Mã|Buổi";
            ColumnWidths = "60|160";
        }
    }

    /// <summary>Lookup tìm Khoản lương / phụ cấp / khấu trừ từ danh mục S13T_KhoanLuong (Loai: KT=khấu trừ, còn lại là phụ cấp).</summary>
    public sealed class LookupNsKhoanLuong : Sydara.Lookups.LookupDefinition
    {
        public LookupNsKhoanLuong()
        {
            // Loai DESC puts the larger Loai values first, then STT with nulls sorted as 9999,
            // then code. SoTienMacDinh, TheoCong and ChiuThue are fetched only for the select
            // handler and are not shown as columns.
            SQL =
                "SELECT Code = MaKhoan, Name = TenKhoan, Loai, SoTienMacDinh, TheoCong, ChiuThue, STT\r\n" +
                "FROM dbo.S13T_KhoanLuong WITH (NOLOCK)\r\n" +
                "WHERE SuDung = 1\r\n" +
                "ORDER BY Loai DESC, ISNULL(STT, 9999), Code";
            ColumnNames = "Code|Name|Loai";
            ColumnHeaders = "Mã khoản|Tên khoản|Loại";
            ColumnWidths = "110|240|60";
            ConfigureFlatGridCombo = delegate(FlatGridComboEditor cbo)
            {
                cbo.aaInsertRowNull = false;
            };
            OnFlatGridSelect = delegate(FlatGridComboEditor editor, DataRow row)
            {
                var gd = editor.CurrentGridData;
                if (gd == null || row == null) return;
                gd.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("TenKhoan", gd, CoreCols.GetString("Name", row));
                string loai = CoreCols.GetString("Loai", row);
                CoreCols.SetValue("Loai", gd, loai);
                // Any Loai that is not exactly "KT" is labelled Phụ cấp, an empty Loai included.
                CoreCols.SetValue("TenLoai", gd, loai == "KT" ? "Khấu trừ" : "Phụ cấp");
                // Each flag becomes a check mark when true and a dash otherwise.
                CoreCols.SetValue("TheoCongText", gd, CoreCols.GetBool("TheoCong", row) ? "✓" : "—");
                CoreCols.SetValue("ChiuThueText", gd, CoreCols.GetBool("ChiuThue", row) ? "✓" : "—");
                // The default amount is copied only while SoTien is 0, so an amount already
                // entered is kept when the item is picked again. For example, SoTien 0 with
                // SoTienMacDinh 500000 becomes 500000, while SoTien 200000 stays 200000.
                if (CoreCols.GetDouble("SoTien", gd) == 0)
                    CoreCols.SetValue("SoTien", gd, CoreCols.GetDouble("SoTienMacDinh", row));
            };
        }
    }
}
