/*
 * Three lookups fill the ViTriKho cells of a grid. ViTriKhoNhapLookup lists S00T_DMViTriKho rows
 * for one MaKho, or all rows when @MaKho is empty. When editing starts, it takes that code from
 * the row's MaKhoN cell or else from the cboKhoNhap combo. ViTriKhoLot_TonLookup and
 * ViTriKhoXuatLookup both query S10S_LayTonKhoDauKy_New with the row's MaBienThe, MaKho and SoLot,
 * and do nothing unless PosThietLap.QLViTriKho is on. They differ in which cell and form combo
 * supply MaKho and in which column receives the chosen code.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;
using TalriRo;
using PrineVo;

namespace EvteRo.Lookup
{
    class ViTriKhoNhapLookup : SydaraLookup
    {
        public override System.Action<PrineVo.SydaraComboBox> OnStartEdit => cbo => {
            // The row's MaKhoN cell takes priority; only an empty value falls back to cboKhoNhap.
            var kho = CoreCols.GetString("MaKhoN", cbo.CurrentGrid);
            var grd = cbo.CurrentGrid;
            // CurrentGrid must be set here, since both the cell read and the form lookup go
            // through it.
            var frm = grd.FindForm();
            var cboKN = FindCombo(frm, "cboKhoNhap");
            if (PrineVo.StringUtils.IsNullOrEmpty(kho))
            {
                kho =cboKN.SelectedValue;
            }
           
            // Example: with MaKhoN empty and cboKhoNhap showing K01, @MaKho becomes K01.
            cbo.UpdateParam("@MaKho", kho);
        };

        protected override string MenuFormList => nameof(MenuKey.lblS009_DMViTriKho);

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo => cbo => {

            // The OR @MaKho = '' branch returns every row when no code is set, as with the empty
            // default registered on the next line.
            cbo.AddSQL("SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho = @MaKho OR @MaKho = ''");
            cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");

            // Outside a grid no selection handler is installed.
            if (cbo.CurrentGrid == null) return;

            cbo.OnSelectedItem = (dr) => {
                var grid = cbo.CurrentGrid;

                // A null row clears the editor text; otherwise the same Code goes to the editor
                // and to the ViTriKho column.
                if (dr == null)
                {
                    grid.EditorText = "";
                    return;
                }

                grid.EditorText = CoreCols.GetString("Code", dr);

                CoreCols.SetValue(Cols.ViTriKho, grid, CoreCols.GetString("Code", dr));
            };
        };

        
    }
     /// <summary>
     /// Queries S10S_LayTonKhoDauKy_New with the columns declared below. Value and display are both
     /// ViTriKho, and a pick also copies IdLot, SoLot and HanDung into the grid row.
     /// </summary>
     [Lookup]
     class ViTriKhoLot_TonLookup : SydaraLookup
        {
            [LookupColumn("Mã hàng", 120)]
            public string MaHang { get; set; }
            [LookupColumn("Tên hàng", 250)]
            public string TenHang { get; set; }
            [LookupColumn("ĐVT", 80)]
            public string DVT { get; set; }
            [LookupColumn("Vị trí kho", 100)]
            public string ViTriKho { get; set; }
            [LookupColumn("Tên vị trí", 100)]
            public string TenViTri { get; set; }
            [LookupColumn("S.Lượng Tồn", 120)]
            public string SLDK { get; set; }
            [LookupColumn("Tiền tồn", 100)]
            public string TienDK { get; set; }
            [LookupColumn("ĐVT CW", 100)]
            public string MaDVTCW { get; set; }
            [LookupColumn("SLCW tồn", 100)]
            public string SoLuongCW { get; set; }
            [LookupColumn("Kho", 100)]
            public string MaKho { get; set; }
            [LookupColumn("Dãy", 100)]
            public string MaDay { get; set; }
            [LookupColumn("Tầng", 100)]
            public string MaTang { get; set; }
            [LookupColumn("Kệ", 100)]
            public string MaKe { get; set; }

            protected override string MenuFormList => nameof(MenuKey.lblS009_DMViTriKho);

            /// <summary>
            /// Parameters are added each time editing starts, and only when PosThietLap.QLViTriKho
            /// is on, matching ConfigureCombo, which registers no store without it.
            /// </summary>
            public override System.Action<PrineVo.SydaraComboBox> OnStartEdit => cbo => {
                if (!PosThietLap.QLViTriKho) return;
                var grd = cbo.CurrentGrid;
                // @MaHang is filled from the row's MaBienThe column.
                cbo.AddParams("@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, grd));
                // The row's MaKho cell wins. When it is empty, a form combo is read: cboKhoXuat on
                // S01F_PhieuXuatKho and cboMaKho on other forms. A missing combo yields an empty
                // string.
                string mk = TalriRo.CoreCols.GetString("MaKho", grd);
                if (string.IsNullOrEmpty(mk))
                {
                    string strCombo = "cboMaKho";
                    if (cbo.CurrentGrid.FindForm() is EvteRo.Pos_Kho.S01F_PhieuXuatKho)
                    {
                        strCombo = "cboKhoXuat";
                    }
                    var cboKhoN = cbo.CurrentGrid.FindFormCombo(strCombo);
                    mk = cboKhoN != null ? cboKhoN.SelectedValue : "";
                }
                cbo.AddParams("@MaKho", SqlDbType.NVarChar, mk);
                // @DenNgay is today plus one day, formatted by DateUtils.SqlValue and sent as
                // NVarChar.
                cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Today.AddDays(1)));
                cbo.AddParams("@Type", SqlDbType.Int, 0);
                // @SoLot is the edited row's current SoLot cell.
                cbo.AddParams("@SoLot", SqlDbType.NVarChar, CoreCols.GetString("SoLot", grd));
            };

        /// <summary>
        /// With QLViTriKho off, the combo gets no store and no selection handler.
        /// </summary>
        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo => cbo =>
        {
            if (!PosThietLap.QLViTriKho) return;
            cbo.AddStore("S10S_LayTonKhoDauKy_New");

            // Value and display both use ViTriKho, so the cell shows the code it stores.
            cbo.ValueColumnName = "ViTriKho";
            cbo.DisplayColumnName = "ViTriKho";
            // An empty row is offered whether or not a grid hosts the combo, because this is set
            // before the grid check.
            cbo.aaInsertRowNull = true;
            if (cbo.CurrentGrid == null) return;

            cbo.OnSelectedItem = (dr) =>
            {
                var grid = cbo.CurrentGrid;

                if (dr == null)
                {
                    grid.EditorText = "";
                    return;
                }

                grid.EditorText = CoreCols.GetString(Cols.ViTriKho, dr);

                // Besides ViTriKho, the IdLot, SoLot and HanDung cells are filled from the same
                // chosen row, so they all describe one result row.
                CoreCols.SetValue(Cols.ViTriKho, grid, CoreCols.GetString(Cols.ViTriKho, dr));
                CoreCols.SetValue(Cols.IdLot, grid, CoreCols.GetString(Cols.IdLot, dr));
                CoreCols.SetValue(Cols.SoLot, grid, CoreCols.GetString(Cols.SoLot, dr));
                CoreCols.SetValue(Cols.HanDung, grid, CoreCols.GetDateTime(Cols.HanDung, dr));
                // ResetSelected runs only after every column has been written.
                cbo.ResetSelected();
            };
        };
    }

    /// <summary>
    /// Uses the same query and parameters as ViTriKhoLot_TonLookup, but MaKho comes from the MaKhoX
    /// cell and the chosen code is written to ViTriKhoX.
    /// </summary>
    [Lookup]
    class ViTriKhoXuatLookup : SydaraLookup
    {
        [LookupColumn("Mã hàng", 120)]
        public string MaHang { get; set; }
        [LookupColumn("Tên hàng", 250)]
        public string TenHang { get; set; }
        [LookupColumn("ĐVT", 80)]
        public string DVT { get; set; }
        [LookupColumn("Vị trí kho", 100)]
        public string ViTriKho { get; set; }
        [LookupColumn("Tên vị trí", 100)]
        public string TenViTri { get; set; }
        [LookupColumn("S.Lượng Tồn", 120)]
        public string SLDK { get; set; }
        [LookupColumn("Tiền tồn", 100)]
        public string TienDK { get; set; }
        [LookupColumn("ĐVT CW", 100)]
        public string MaDVTCW { get; set; }
        [LookupColumn("SLCW tồn", 100)]
        public string SoLuongCW { get; set; }
        [LookupColumn("Kho", 100)]
        public string MaKho { get; set; }
        [LookupColumn("Dãy", 100)]
        public string MaDay { get; set; }
        [LookupColumn("Tầng", 100)]
        public string MaTang { get; set; }
        [LookupColumn("Kệ", 100)]
        public string MaKe { get; set; }

        public override System.Action<PrineVo.SydaraComboBox> OnStartEdit => cbo => {
            if (!PosThietLap.QLViTriKho) return;
            var grd = cbo.CurrentGrid;
            cbo.AddParams("@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, grd));
            // When MaKhoX is empty, the fallback combo is cboKhoXuat on S01F_PhieuChuyenKho and
            // cboMaKho on other forms. If no combo is found, MaKho is empty.
            string mk = TalriRo.CoreCols.GetString("MaKhoX", grd);
            if (string.IsNullOrEmpty(mk))
            {
                string strCombo = "cboMaKho";
                if (cbo.CurrentGrid.FindForm() is EvteRo.Pos_Kho.S01F_PhieuChuyenKho)
                {
                    strCombo = "cboKhoXuat";
                }
                var cboKhoN = cbo.CurrentGrid.FindFormCombo(strCombo);
                mk = cboKhoN != null ? cboKhoN.SelectedValue : "";
            }
            cbo.AddParams("@MaKho", SqlDbType.NVarChar, mk);
            cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            cbo.AddParams("@Type", SqlDbType.Int, 0);
            cbo.AddParams("@SoLot", SqlDbType.NVarChar, CoreCols.GetString("SoLot", grd));
        };
        protected override string MenuFormList => nameof(MenuKey.lblS009_DMViTriKho);

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get => cbo =>
            {
                // Returns before registering the store when QLViTriKho is off, as OnStartEdit
                // does.
                if (!PosThietLap.QLViTriKho) return;

                cbo.AddStore("S10S_LayTonKhoDauKy_New");

                cbo.ValueColumnName = "ViTriKho";
                cbo.DisplayColumnName = "ViTriKho";
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGrid == null) return;

                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGrid;

                    if (dr == null)
                    {
                        grid.EditorText = "";
                        return;
                    }

                    grid.EditorText = CoreCols.GetString(Cols.ViTriKho, dr);

                    // The code goes to ViTriKhoX here, while the editor text still comes from the
                    // row's ViTriKho value.
                    CoreCols.SetValue("ViTriKhoX", grid, CoreCols.GetString(Cols.ViTriKho, dr));
                    CoreCols.SetValue(Cols.IdLot, grid, CoreCols.GetString(Cols.IdLot, dr));
                    CoreCols.SetValue(Cols.SoLot, grid, CoreCols.GetString(Cols.SoLot, dr));
                    CoreCols.SetValue(Cols.HanDung, grid, CoreCols.GetDateTime(Cols.HanDung, dr));
                    cbo.ResetSelected();
                };
            };
        }

    }
}
