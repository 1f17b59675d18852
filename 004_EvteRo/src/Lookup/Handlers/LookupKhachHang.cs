/*
 * Declares the customer, supplier, partner, department and full-customer lookups. Each one is set
 * up in its constructor by assigning properties and delegates on LookupDefinition. The three
 * partner lookups get their SQL from KhachHangLookupDefinitions.BuildQuery with a different Scope,
 * while LookupKhachHangFull reuses LookupKhachHang.Query. The row-select delegates run when a row
 * is picked in a flat grid combo, and some of them copy values from that row into the current grid
 * data.
 */
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Tra cứu khách hàng.
    /// </summary>
    public sealed class LookupKhachHang : Sydara.Lookups.LookupDefinition
    {
        /// <summary>
        /// This expression-bodied property calls BuildQuery again on every read.
        /// LookupKhachHangFull shares it, so both lookups run the same customer query.
        /// </summary>
        public static string Query =>
            KhachHangLookupDefinitions.BuildQuery(KhachHangLookupDefinitions.Scope.KhachHang);

        public LookupKhachHang()
        {
            Label = "Khách hàng";
            SQL = Query;
            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã khách hàng|Tên khách hàng|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";
            MenuFormList = "lblS010_DSDoiTac";

            VisibleAddNew = true;
            FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, "");
            ConfigureForm = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            ConfigureFlatGridCombo = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };

            // The row argument is not read here; the combo's OnSelectedBindColumnName receives
            // only the TenKH column name.
            OnFlatGridSelect = (cbo, row) => cbo.OnSelectedBindColumnName(new[] { "TenKH" });
        }
    }

    /// <summary>
    /// Tra cứu nhà cung cấp.
    /// </summary>
    public sealed class LookupNhaCungCap : Sydara.Lookups.LookupDefinition
    {
        public LookupNhaCungCap()
        {
            Label = "Nhà cung cấp";
            // Unlike LookupKhachHang, this lookup sets no column names, headers or widths.
            SQL = KhachHangLookupDefinitions.BuildQuery(KhachHangLookupDefinitions.Scope.NhaCungCap);
            MenuFormList = "lblS010_2DSNhaCungCap";

            VisibleAddNew = true;
            // This opens the same form as the other partner lookups, but with DoiTuong.NhaCungCap
            // instead of DoiTuong.KhachHang.
            FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.NhaCungCap, "");
            ConfigureForm = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            ConfigureFlatGridCombo = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            OnFlatGridSelect = (cbo, row) => cbo.OnSelectedBindColumnName(new[] { "TenKH" });
        }
    }

    /// <summary>
    /// Tra cứu đối tượng.
    /// </summary>
    public sealed class LookupDoiTuong : Sydara.Lookups.LookupDefinition
    {
        public LookupDoiTuong()
        {
            Label = "Đối tượng";
            // This lookup differs from LookupKhachHang only in its label, its Scope and its
            // shorter headers; add-new still opens the form with DoiTuong.KhachHang.
            SQL = KhachHangLookupDefinitions.BuildQuery(KhachHangLookupDefinitions.Scope.DoiTuong);
            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã|Tên|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";
            MenuFormList = "lblS010_DSDoiTac";

            VisibleAddNew = true;
            FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, "");
            ConfigureForm = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            ConfigureFlatGridCombo = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            OnFlatGridSelect = (cbo, row) => cbo.OnSelectedBindColumnName(new[] { "TenKH" });
        }
    }

    /// <summary>
    /// Lookup bộ phận (MaBoPhan / TenBoPhan_V).
    /// </summary>
    public sealed class LookupBoPhan : Sydara.Lookups.LookupDefinition
    {
        public LookupBoPhan()
        {
            Label = "Bộ phận";
            ValueField = "Code";
            DisplayField = "Name";
            ColumnNames = "Code|Name";
            ColumnHeaders = "Mã bộ phận|Tên bộ phận";
            ColumnWidths = "200|400";
            MenuFormList = "lblS005_BoPhan";

            // Rows come from Fetch rather than an SQL string, so @lang is bound inside Fetch.
            FetchTable = Fetch;

            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            // Writes the code to the editor text and the name to TenBoPhan, then calls
            // StartEditCol on TongTien; it returns early if no row was picked or no grid data is
            // active.
            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                if (g == null) return;
                g.EditorText = TalriRo.CoreCols.GetString("Code", row);
                TalriRo.CoreCols.SetValue("TenBoPhan", g, TalriRo.CoreCols.GetString("Name", row));
                g.StartEditCol("TongTien");
            };
        }

        private static DataTable Fetch()
        {
            // Only leaf departments are listed: any MaBoPhan that appears as a non-empty BPCha is
            // excluded. For example, if A is the BPCha of B and C, only B and C are offered. The
            // ISNULL filter also keeps NULLs out of the subquery, since a NULL there would make
            // NOT IN return no rows. Name is TenBoPhan_V when @lang is 'v'; otherwise it is
            // TenBoPhan_E.
            return PrineVo.Db.FetchTable(
                @"SELECT Code=MaBoPhan, Name=CASE WHEN @lang='v' THEN TenBoPhan_V ELSE TenBoPhan_E END
FROM dbo.S00T_BoPhan
where MaBoPhan NOT IN (SELECT DISTINCT BPCha FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')",
                new object[] { "@lang", SqlDbType.NVarChar, CurrentUser.Language });
        }
    }

    /// <summary>
    /// Lookup khách hàng đầy đủ (có cột địa chỉ/điện thoại và auto-fill).
    /// </summary>
    public sealed class LookupKhachHangFull : Sydara.Lookups.LookupDefinition
    {
        public LookupKhachHangFull()
        {
            Label = "Khách hàng";
            MenuFormList = "lblS010_DSDoiTac";
            VisibleAddNew = true;
            FormAddNew = () => new EvteRo.Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, "");
            SQL = LookupKhachHang.Query;
            ColumnNames = "Code|Name|DiaChi|DienThoai";
            ColumnHeaders = "Mã|Tên|Địa chỉ|Điện thoại";
            ColumnWidths = "200|500|500|200";
            // The form combo sets aaInsertRowNull to false and the grid combo sets it to true. The
            // other lookups in this file set it to true for both.
            ConfigureForm = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = false; };
            ConfigureFlatGridCombo = cbo => { cbo.OnAddNewField = "MaKH"; cbo.aaInsertRowNull = true; };
            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                if (g == null) return;
                var code = TalriRo.CoreCols.GetString("Code", row);
                g.EditorText = code;

                // A grid named gCP receives the name in Field1; every other grid receives it in
                // TenKH.
                if (TalriRo.CoreCols.Is("gCP", g.Name))
                    TalriRo.CoreCols.SetValue("Field1", g, TalriRo.CoreCols.GetString("Name", row));
                else
                    TalriRo.CoreCols.SetValue("TenKH", g, TalriRo.CoreCols.GetString("Name", row));

                // Phone and address are copied from the picked row under the column keys held in
                // TalriRo.Cols.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.DienThoai, g, TalriRo.CoreCols.GetString(TalriRo.Cols.DienThoai, row));
                TalriRo.CoreCols.SetValue(TalriRo.Cols.DiaChi, g, TalriRo.CoreCols.GetString(TalriRo.Cols.DiaChi, row));

                // A second query by customer code supplies MaBGVC for BangGiaVC. If it returns no
                // rows, BangGiaVC keeps its previous value.
                var dtInfo = DanhMucs.GetDataInfo_KhachHang(code);
                if (dtInfo.Rows.Count > 0)
                    TalriRo.CoreCols.SetValue("BangGiaVC", g, TalriRo.CoreCols.GetString("MaBGVC", dtInfo.Rows[0]));
            };
        }
    }
}
