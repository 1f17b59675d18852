/*
 * Builds lookup definitions for transport-related combos and grid columns. Each constructor sets a
 * label and column layout, names a data source (either a FetchTable delegate or an SQL string
 * filtered by @strFilter), and supplies a ConfigureCombo callback that is run against the combo.
 * Most of these callbacks add query parameters and attach an OnSelectedItem handler. The selection
 * handlers copy the chosen row's Code and Name into the combo's current grid row. LookupChiPhiVC
 * takes a cost-type code and target column names, which its subclasses and the static Configure
 * helper vary, while LookupBangGiaVC copies its members from a price lookup built by
 * DvtGiaLookupDefinitions.
 */
using System;
using System.Data;
using TalriRo;
using Adaline.Lookups;
using PrineVo;
using PrineVo.Core.DataFuncs;
using EvteRo.DanhMuc;

namespace EvteRo.Lookup.Handlers
{
    public class LookupChiPhiVC : LookupDefinition
    {
        /// <summary>
        /// The parameterless form uses cost type "0000000000" and writes the amount into TienPhi.
        /// </summary>
        public LookupChiPhiVC() : this("0000000000", "MaPhi", "GhiChu", "TienPhi") { }

        /// <summary>
        /// loaiCP selects which rows GetCodeName_LGChiPhi returns; the three field names are the
        /// grid columns that receive the code, the name and the amount on selection.
        /// </summary>
        protected LookupChiPhiVC(string loaiCP, string codeField, string nameField, string amountField)
        {
            Label = "Chi phí vận chuyển";
            ColumnHeaders = "Mã phí|Tên phí";
            ColumnWidths = "200|450";
            MenuFormList = "lblS006_DMPhi";
            LocalFilterOnly = true;
            // The lambda captures loaiCP, so every call to FetchTable queries with the type chosen
            // at construction.
            FetchTable = () => DanhMucs.GetCodeName_LGChiPhi(loaiCP);
            ConfigureCombo = cbo =>
            {
                // The grid is checked when the combo is configured: if there is none then, no
                // selection handler is attached, and picking a row writes nothing to any column.
                if (cbo.CurrentGrid == null) return;
                cbo.OnSelectedItem = row =>
                {
                    if (row == null) return;

                    // The grid is read again at selection time, not taken from the configure-time
                    // check.
                    var grid = cbo.CurrentGrid;
                    var code = CoreCols.GetString("Code", row);
                    var name = CoreCols.GetString("Name", row);

                    grid.EditorText = code;
                    CoreCols.SetValue(codeField, grid, code);
                    CoreCols.SetValue(nameField, grid, name);
                    // The name is written twice, so with the defaults both GhiChu and TenPhi
                    // receive it.
                    CoreCols.SetValue("TenPhi", grid, name);

                    // A null or empty amountField skips the amount. The value is always read from
                    // the row's TienPhi column, even when the target column is TongTien, as in
                    // LookupChiPhiVCQuyetToan.
                    if (!string.IsNullOrEmpty(amountField))
                        CoreCols.SetValue(amountField, grid, CoreCols.GetDouble("TienPhi", row));
                };
            };
        }

        /// <summary>
        /// Attaches a fresh SydaraLookup around a new instance; the defaults match the
        /// parameterless constructor, so Configure(cbo, amountField: "") behaves the same but sets
        /// no amount.
        /// </summary>
        public static void Configure(SydaraComboBox cbo, string loaiCP = "0000000000",
            string codeField = "MaPhi", string nameField = "GhiChu", string amountField = "TienPhi") =>
            cbo.Lookup = new SydaraLookup(new LookupChiPhiVC(loaiCP, codeField, nameField, amountField));
    }

    public sealed class LookupChiPhiVCTuyen : LookupChiPhiVC
    {
        public LookupChiPhiVCTuyen() : base("0000000010", "MaPhi", "GhiChu", "TienPhi") { }
    }

    public sealed class LookupChiPhiVCQuyetToan : LookupChiPhiVC
    {
        /// <summary>
        /// Same selection behaviour as the base, but the amount goes into TongTien instead of
        /// TienPhi.
        /// </summary>
        public LookupChiPhiVCQuyetToan() : base("0000001000", "MaPhi", "GhiChu", "TongTien") { }
    }

    public sealed class LookupThuChiVC : LookupDefinition
    {
        public LookupThuChiVC()
        {
            Label = "Thu/chi";
            // A fixed two-row table built by DbFuncs.DtCodeName from the codes C and T with their
            // captions; no database query is involved.
            FetchTable = () => DbFuncs.DtCodeName("C", "Chi tiền", "T", "Thu tiền");
        }
    }

    public sealed class LookupBangGiaVC : LookupDefinition
    {
        public LookupBangGiaVC()
        {
            // Only the seven members assigned below are copied from the built definition; any
            // other member of it is not carried over.
            var lookup = DvtGiaLookupDefinitions.Price(
                "Bảng giá vận chuyển",
                "lblS209_DSBangGiaSi",
                LoaiBangGia.VanChuyen);

            Label = lookup.Label;
            SQL = lookup.SQL;
            LocalFilterOnly = lookup.LocalFilterOnly;
            MenuFormList = lookup.MenuFormList;
            ConfigureCombo = lookup.ConfigureCombo;
            OnNewItem = lookup.OnNewItem;
            FetchByValue = lookup.FetchByValue;
        }
    }

    public sealed class LookupLoaiGiayTo : LookupDefinition
    {
        public LookupLoaiGiayTo()
        {
            Label = "Loại giấy tờ";
            ColumnHeaders = "Loại giấy tờ|Tên giấy tờ";
            ColumnWidths = "200|450";
            FetchTable = SysList.GetListLoaiGiayTo;
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = row =>
                {
                    // As in the vehicle and cost handlers, a null row or a missing grid writes
                    // nothing.
                    var grid = cbo.CurrentGrid;
                    if (row == null || grid == null) return;
                    grid.EditorText = CoreCols.GetString("Code", row);
                    grid[grid.Row, "LoaiGiayTo"] = CoreCols.GetString("Code", row);
                    // LoaiGiayTo is written unconditionally, while NoiDungGiayTo is only written
                    // when the grid has that column.
                    if (grid.Cols.Contains("NoiDungGiayTo"))
                        grid[grid.Row, "NoiDungGiayTo"] = CoreCols.GetString("Name", row);
                };
            };
        }
    }

    public sealed class LookupLoaiXe : LookupDefinition
    {
        public LookupLoaiXe()
        {
            Label = "Loại xe";
            // An empty filter returns every row. Otherwise a row matches on its code with %
            // stripped, or by LIKE on code or name: the filter "%A1%" matches the code "A1"
            // exactly, or any code or name containing A1.
            SQL = "select Code=MaLoaiXe,[Name]=TenLoaiXe_V from dbo.S00T_LoaiXe where (@strFilter='' or MaLoaiXe=REPLACE(@strFilter,'%','') or MaLoaiXe like @strFilter or TenLoaiXe_V like @strFilter)";
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = false;
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
                // As in LookupChiPhiVC, the handler is attached only if a grid exists when the
                // combo is configured.
                if (cbo.CurrentGrid != null)
                    cbo.OnSelectedItem = row =>
                    {
                        if (row == null) return;
                        var grid = cbo.CurrentGrid;
                        grid.EditorText = CoreCols.GetString("Code", row);
                        // Only the editor text receives the code; the name goes into Field3.
                        CoreCols.SetValue("Field3", grid, CoreCols.GetString("Name", row));
                    };
            };
        }
    }

    public sealed class LookupSoXe : LookupDefinition
    {
        /// <summary>
        /// The public constructor passes false, so only rows whose IsMooc is 0 or null are listed.
        /// </summary>
        public LookupSoXe() : this(false, "Số xe") { }

        LookupSoXe(bool isMooc, string label)
        {
            Label = label;
            // ISNULL makes a null IsMooc count as 0. Unlike LookupLoaiXe, this query also matches
            // the filter against BienSo.
            SQL = "select Code=MaXe,[Name]=TenXe_V,IsMooc,BienSo,GhiChu from dbo.S00T_DauXe\r\nWHERE ISNULL(IsMooc,0)=@isMooc and (@strFilter='' or MaXe=REPLACE(@strFilter,'%','') or MaXe like @strFilter or TenXe_V like @strFilter or BienSo like @strFilter)";
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                // @isMooc is bound from the constructor argument captured by the callback.
                cbo.AddParams("@isMooc", SqlDbType.Bit, isMooc);
            };
        }
    }

    public sealed class LookupMooc : LookupDefinition
    {
        public LookupMooc()
        {
            Label = "Sơ mi rơ moóc";
            SQL = "select Code=MaXe,[Name]=TenXe_V,IsMooc,BienSo,GhiChu from dbo.S00T_DauXe\r\nWHERE ISNULL(IsMooc,0)=@isMooc and (@strFilter='' or MaXe=REPLACE(@strFilter,'%','') or MaXe like @strFilter or TenXe_V like @strFilter or BienSo like @strFilter)";
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                cbo.AddParams("@isMooc", SqlDbType.Bit, true);
            };
        }
    }

    public sealed class LookupLoaiDVHC : LookupDefinition
    {
        public LookupLoaiDVHC()
        {
            Label = "Loại đơn hàng vận chuyển";
            ColumnHeaders = "Loại DHVC|Tên DHVC";
            ColumnWidths = "200|450";
            // The table comes from SysList.GetListLoaiChungTu, called with these two fixed
            // arguments.
            FetchTable = () => SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO");
            ConfigureCombo = cbo =>
            {
                cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
                cbo.OnSelectedItem = row =>
                {
                    var grid = cbo.CurrentGrid;
                    grid.EditorText = CoreCols.GetString("Code", row);
                    // The code is first set as the editor text and then copied from it into
                    // LoaiDHVC.
                    grid[grid.Row, "LoaiDHVC"] = grid.EditorText;
                };
            };
        }
    }

    public sealed class LookupLoaiDuongDi : LookupDefinition
    {
        public LookupLoaiDuongDi()
        {
            Label = "Loại đường đi";
            ColumnHeaders = "Loại đường đi|Tên đường đi";
            ColumnWidths = "200|450";
            FetchTable = SysList.GetListLoaiDuongDi;
            ConfigureCombo = cbo => cbo.OnSelectedItem = row =>
            {
                var grid = cbo.CurrentGrid;
                grid.EditorText = CoreCols.GetString("Code", row);
                grid[grid.Row, "LoaiDuongDi"] = grid.EditorText;
                // The name is written only when the grid has a Field2 column.
                if (grid.Cols.Contains("Field2")) grid[grid.Row, "Field2"] = CoreCols.GetString("Name", row);
            };
        }
    }

    public sealed class LookupLoaiNhienLieu : LookupDefinition
    {
        public LookupLoaiNhienLieu()
        {
            Label = "Loại nhiên liệu";
            ColumnHeaders = "Loại nhiên liệu|Tên nhiên liệu";
            ColumnWidths = "200|450";
            FetchTable = SysList.GetListLoaiNhienLieu;
            ConfigureCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = row =>
                {
                    var grid = cbo.CurrentGrid;
                    grid.EditorText = CoreCols.GetString("Code", row);
                    grid[grid.Row, "LoaiNhienLieu"] = grid.EditorText;
                    // The name goes into Field1 only when that column exists.
                    if (grid.Cols.Contains("Field1")) grid[grid.Row, "Field1"] = CoreCols.GetString("Name", row);
                };
            };
        }
    }

    public sealed class LookupTaiXe : LookupDefinition
    {
        public LookupTaiXe()
        {
            Label = "Tài xế";
            // A row needs SuDung = 1 and isTaiXe = 1; a null isTaiXe fails the comparison, so that
            // row is excluded.
            FetchTable = () => Db.QueryReturnTable("SELECT Code=MaKH,Name=TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0)=1 and isTaiXe=1");
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }

    public sealed class LookupNhaXe : LookupDefinition
    {
        public LookupNhaXe()
        {
            Label = "Nhà xe";
            // isnull turns a null isNhaXe into 0, so only customers explicitly marked 1 are
            // listed.
            FetchTable = () => Db.QueryReturnTable("SELECT Code=MaKH,Name=TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0)=1 and isnull(isNhaXe,0)=1");
            ConfigureCombo = cbo => cbo.aaInsertRowNull = true;
        }
    }

    public sealed class LookupQuocGia : LookupDefinition
    {
        public LookupQuocGia()
        {
            Label = "Quốc gia";
            ColumnHeaders = "Mã QG|Tên QG";
            FetchTable = LogisDanhMuc.GetDMQuocGia;
            ConfigureCombo = cbo =>
            {
                cbo.WithOpenDanhMuc(typeof(EvteRo.DanhMuc.AllDmChungLoader));
                cbo.aaInsertRowNull = true;
            };
        }
    }

    public sealed class LookupKhuVuc : LookupDefinition
    {
        public LookupKhuVuc()
        {
            Label = "Khu vực";
            ColumnHeaders = "Mã khu vực|Tên khu vực";
            FetchTable = LogisDanhMuc.GetDMKhuVuc;
            ConfigureCombo = cbo => {
                cbo.WithOpenDanhMuc(typeof(EvteRo.DanhMuc.AllDmChungLoader));
                cbo.aaInsertRowNull = true;
            };
        }
    }
}
