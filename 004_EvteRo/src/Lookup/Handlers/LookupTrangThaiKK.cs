/*
 * Defines warehouse lookups. Each one sets a label, and most set a data source: a fetch function,
 * a SQL text with parameters, or a stored procedure. They also wire callbacks that set up the
 * combo, refresh parameters when a grid cell starts editing, and copy the picked row back into the
 * grid. The location lookups filter rows by a warehouse code taken from the grid row or, when that
 * is blank, from a combo on the form. WarehouseLocationHelpers holds the column layout, stored
 * procedure and parameter setup shared by the stock and lot lookups, and several of its paths do
 * nothing unless PosThietLap.QLViTriKho is set.
 */
using System;
using System.Data;
using Sydara.Lookups;
using EvteRo;
using PrineVo;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Stock-count status lookup, backed by a configurable value list that falls back to built-in
    /// entries.
    /// </summary>
    public sealed class LookupTrangThaiKK : LookupDefinition
    {
        public LookupTrangThaiKK()
        {
            Label = "Trạng thái kiểm kho";
            FetchTable = CboTrangThaiCT_KiemKho;
            ConfigureForm = KhoLookupDefinitions.ConfigureGridOrNull;
            ConfigureFlatGridCombo = KhoLookupDefinitions.ConfigureGridOrNull;
            // A new item is preselected with the default value configured for the same list key
            // that the fetch uses.
            OnNewItem = (cbo, e) => cbo.SelectedValue = SysList.GetMacDinh("cboTrangThaiKK");
        }

        /// <summary>
        /// Returns the configured list for cboTrangThaiKK, or a code/name table of two fixed
        /// entries when that list is null or has no rows, so the combo is never left empty.
        /// </summary>
        public static DataTable CboTrangThaiCT_KiemKho()
        {
            DataTable table = null;
            table = SysList.GetValueList("cboTrangThaiKK");
            if (table == null || table.Rows.Count == 0)
            {
                table = PrineVo.DbFuncs.DtCodeName("DeNghi", "Đề nghị kiểm kê", "HoanThanh", "Hoàn tất kiểm kê");
            }
            return table;
        }
    }

    /// <summary>
    /// Reuses the SysList fetch for issue voucher types, with the same null-or-grid setup as the
    /// status lookup.
    /// </summary>
    public sealed class LookupLoaiCTXuatKho : LookupDefinition
    {
        public LookupLoaiCTXuatKho()
        {
            Label = "Loại chứng từ xuất kho";
            FetchTable = SysList.CboLoaiCT_XuatKho;
            ConfigureForm = KhoLookupDefinitions.ConfigureGridOrNull;
            ConfigureFlatGridCombo = KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }

    /// <summary>
    /// Lists rows of S00T_DMDayKho with Huy=0, aliasing Ma and Ten_V to the Code and Name columns
    /// that the select handler reads.
    /// </summary>
    public sealed class LookupDayKho : LookupDefinition
    {
        public LookupDayKho()
        {
            Label = "Dãy kho";
            SQL = "select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMDayKho where Huy=0";
            // aaInsertRowNull is set to true for both the form combo and the flat grid combo.
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            // Runs on a flat grid pick. It returns at once when no grid is bound, so the callback
            // is harmless outside a grid.
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                // A cleared pick writes an empty string to the editor; the location column is
                // left as it is.
                gridData.EditorText = row == null ? "" : TalriRo.CoreCols.GetString("Code", row);
            };
        }
    }

    /// <summary>
    /// Same pattern as LookupDayKho, against S00T_DMKeKho: a cleared pick empties the editor,
    /// otherwise it takes the row's Code.
    /// </summary>
    public sealed class LookupKeKho : LookupDefinition
    {
        public LookupKeKho()
        {
            Label = "Kệ kho";
            SQL = "select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMKeKho where Huy=0";
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                gridData.EditorText = row == null ? "" : TalriRo.CoreCols.GetString("Code", row);
            };
        }
    }

    /// <summary>
    /// Same pattern again, against S00T_DMTangKho.
    /// </summary>
    public sealed class LookupTangKho : LookupDefinition
    {
        public LookupTangKho()
        {
            Label = "Tầng kho";
            SQL = "select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMTangKho where Huy=0";
            ConfigureForm = cbo => cbo.aaInsertRowNull = true;
            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                gridData.EditorText = row == null ? "" : TalriRo.CoreCols.GetString("Code", row);
            };
        }
    }

    public sealed class LookupGridViTriKho : LookupDefinition
    {
        public LookupGridViTriKho()
        {
            Label = "Vị trí kho";
            MenuFormList = "lblS009_DMViTriKho";
            // An empty @MaKho satisfies the OR branch, so every warehouse's locations are
            // returned; a value such as "K1" keeps only rows whose MaKho is "K1".
            SQL = "SELECT Code=MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho=@MaKho OR @MaKho=''";
            // The parameter starts as an empty string, so the list is unfiltered until an edit
            // supplies a warehouse.
            ConfigureForm = cbo => cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");
            ConfigureFlatGridCombo = cbo => cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");
            // Each edit start replaces @MaKho with the MaKho value of the row being edited, so the
            // list follows that row's warehouse.
            OnFlatGridStartEdit = cbo => cbo.UpdateParam("@MaKho", TalriRo.CoreCols.GetString("MaKho", cbo.CurrentGridData));
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                gridData.EditorText = row == null ? "" : TalriRo.CoreCols.GetString("Code", row);
                // The picked code is written into the ViTriKho column as well, so the cell value
                // matches the editor text; a cleared pick writes an empty string there too.
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ViTriKho, gridData, gridData.EditorText);
            };
        }

        /// <summary>
        /// The AdaGrid and FlatGrid overloads are identical, and each registers the editor only
        /// when warehouse locations are enabled.
        /// </summary>
        public static void ComboGrid_ViTriKho(AdaGrid g)
        {
            if (PosThietLap.QLViTriKho)
                g.RegisterComboEditor(TalriRo.Cols.ViTriKho, "LookupGridViTriKho", null, null, null);
        }

        public static void ComboGrid_ViTriKho(FlatGrid g)
        {
            if (PosThietLap.QLViTriKho)
                g.RegisterComboEditor(TalriRo.Cols.ViTriKho, "LookupGridViTriKho", null, null, null);
        }
    }

    public sealed class LookupGridPallet : LookupDefinition
    {
        public LookupGridPallet()
        {
            Label = "Pallet";
            // @lang equal to 'e' returns Ten_E as Name, and any other value returns Ten_V;
            // PhanLoai fixes the category and isnull treats a missing huy as not cancelled.
            SQL = "SELECT Ma as Code,Name=case when @lang='e' then Ten_E else Ten_V end,Loai,Nhom,GhiChu FROM dbo.S00T_DMChung WHERE PhanLoai=@phanloai and isnull(huy,0)=0";
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.AddParams("@phanloai", System.Data.SqlDbType.NVarChar, "Pallet");
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, "v");
            };
            // The "v" default set at configuration is overwritten with the current user's language
            // each time editing starts.
            OnFlatGridStartEdit = cbo => cbo.UpdateParam("@lang", CurrentUser.Language);
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                // Writes only when the grid allows editing, a row was actually picked and the
                // current grid row is a data row. Unlike the location lookups, a cleared pick
                // changes nothing.
                if (gridData != null && gridData.AllowEditing && row != null && gridData.IsDataRow(gridData.Row))
                {
                    gridData.EditorText = TalriRo.CoreCols.GetString("Code", row);
                    // Besides the code, the row's Name is copied into the TenPallet column.
                    TalriRo.CoreCols.SetValue("TenPallet", gridData, TalriRo.CoreCols.GetString("Name", row));
                }
            };
        }
    }

    public sealed class LookupViTriKhoNhap : LookupDefinition
    {
        public LookupViTriKhoNhap()
        {
            Label = "Vị trí kho nhập";
            MenuFormList = "lblS009_DMViTriKho";
            SQL = "SELECT Code=MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE MaKho=@MaKho OR @MaKho=''";
            ConfigureFlatGridCombo = cbo => cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, "");
            OnFlatGridStartEdit = cbo =>
            {
                // The receiving warehouse comes first from the row's MaKhoN column.
                string warehouse = TalriRo.CoreCols.GetString("MaKhoN", cbo.CurrentGridData);
                if (string.IsNullOrEmpty(warehouse))
                {
                    // When the row has no warehouse, the cboKhoNhap combo is tried before
                    // cboMaKho. If neither is found, the empty string leaves the list unfiltered.
                    PrineVo.SydaraComboBox combo = cbo.FindCombo("cboKhoNhap") ?? cbo.FindCombo("cboMaKho");
                    warehouse = combo?.SelectedValue ?? "";
                }
                cbo.UpdateParam("@MaKho", warehouse);
            };
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                gridData.EditorText = row == null ? "" : TalriRo.CoreCols.GetString("Code", row);
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ViTriKho, gridData, gridData.EditorText);
            };
        }
    }

    public sealed class LookupViTriKhoTon : LookupDefinition
    {
        public LookupViTriKhoTon()
        {
            Label = "Tồn theo vị trí kho";
            MenuFormList = "lblS009_DMViTriKho";
            // Rows come from the S10S_BCTK_TheoViTriKho stored procedure rather than SQL text; the
            // value and the displayed text are both ViTriKho.
            StoreName = "S10S_BCTK_TheoViTriKho";
            ValueField = "ViTriKho";
            DisplayField = "ViTriKho";
            // There are thirteen pipe-separated columns, and the headers and widths come from
            // system settings shared with the lot layout.
            ColumnNames = "MaHang|DVT|ViTriKho|SLDK|TienDK|MaDVTCW|SoLuongCW|MaKho|TenHang|TenViTri|MaDay|MaTang|MaKe";
            ColumnHeaders = ThamSoHeThong.GridCboViTriKhoTonHeaders;
            ColumnWidths = ThamSoHeThong.GridCboViTriKhoTonWidths;
            ConfigureFlatGridCombo = cbo =>
            {
                cbo.aaInsertRowNull = true;
            };
            // Stock mode (lot false) adds product, warehouse and today's date whether or not
            // location management is on.
            OnFlatGridStartEdit = cbo => WarehouseLocationHelpers.AddStockParameters(cbo, false);
            OnFlatGridSelect = (cbo, row) =>
            {
                IGridData gridData = cbo.CurrentGridData;
                if (gridData == null) return;
                if (row == null) gridData.EditorText = "";
                else
                {
                    // Both the editor text and the ViTriKho cell receive the row's ViTriKho before
                    // the combo's selection is reset.
                    gridData.EditorText = TalriRo.CoreCols.GetString(TalriRo.Cols.ViTriKho, row);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.ViTriKho, gridData, TalriRo.CoreCols.GetString(TalriRo.Cols.ViTriKho, row));
                    cbo.ResetSelected();
                }
            };
        }

        /// <summary>
        /// Registers this stock lookup on the ViTriKho column, and only when location management is
        /// enabled; both overloads match.
        /// </summary>
        public static void ComboGrid_ViTriKhoTon(AdaGrid g)
        {
            if (PosThietLap.QLViTriKho)
                g.RegisterComboEditor("ViTriKho", "LookupViTriKhoTon", null, null, null);
        }

        public static void ComboGrid_ViTriKhoTon(FlatGrid g)
        {
            if (PosThietLap.QLViTriKho)
                g.RegisterComboEditor("ViTriKho", "LookupViTriKhoTon", null, null, null);
        }
    }

    /// <summary>
    /// Issue-side lot lookup: the picked location goes into ViTriKhoX, and the warehouse is read
    /// from the MaKhoX column.
    /// </summary>
    public sealed class LookupViTriKhoXuat : LookupDefinition
    {
        public LookupViTriKhoXuat()
        {
            Label = "Vị trí kho xuất";
            MenuFormList = "lblS009_DMViTriKho";
            WarehouseLocationHelpers.ConfigureLotDefinition(this);
            ConfigureFlatGridCombo = cbo => WarehouseLocationHelpers.ConfigureLotCombo(cbo, true);
            OnFlatGridStartEdit = cbo => WarehouseLocationHelpers.AddStockParameters(cbo, true, "MaKhoX");
        }
    }

    /// <summary>
    /// Lot lookup that writes the picked location into ViTriKho and reads the warehouse from MaKho.
    /// </summary>
    public sealed class LookupViTriKhoLotTon : LookupDefinition
    {
        public LookupViTriKhoLotTon()
        {
            Label = "Lô tồn theo vị trí";
            MenuFormList = "lblS009_DMViTriKho";
            WarehouseLocationHelpers.ConfigureLotDefinition(this);
            ConfigureFlatGridCombo = cbo => WarehouseLocationHelpers.ConfigureLotCombo(cbo, false);
            OnFlatGridStartEdit = cbo => WarehouseLocationHelpers.AddStockParameters(cbo, true);
        }
    }

    internal static class WarehouseLocationHelpers
    {
        /// <summary>
        /// Sets the same field and header setup as LookupViTriKhoTon, with an extra SoLot column
        /// giving fourteen names, so the shared headers and widths must cover that layout.
        /// </summary>
        internal static void ConfigureLotDefinition(LookupDefinition definition)
        {
            definition.ValueField = "ViTriKho";
            definition.DisplayField = "ViTriKho";
            definition.ColumnNames = "MaHang|DVT|ViTriKho|SLDK|SoLot|TienDK|MaDVTCW|SoLuongCW|MaKho|TenHang|TenViTri|MaDay|MaTang|MaKe";
            definition.ColumnHeaders = ThamSoHeThong.GridCboViTriKhoTonHeaders;
            definition.ColumnWidths = ThamSoHeThong.GridCboViTriKhoTonWidths;
        }

        /// <summary>
        /// With location management off, no stored procedure is added and no select handler is
        /// attached.
        /// </summary>
        internal static void ConfigureLotCombo(FlatGridComboEditor cbo, bool outputColumn)
        {
            if (!PosThietLap.QLViTriKho)
                return;
            cbo.AddStore("S10S_LayTonKhoDauKy_New");
            cbo.aaInsertRowNull = true;
            // If no grid is bound while the combo is being configured, the select handler is never
            // attached, so later picks update nothing.
            if (cbo.CurrentGridData == null) return;
            cbo.OnSelectedItem = row =>
            {
                // The grid is read again at selection time, not captured at configuration, so the
                // handler writes to whichever grid is current then.
                IGridData gridData = cbo.CurrentGridData;
                if (row == null) gridData.EditorText = "";
                else
                {
                    gridData.EditorText = TalriRo.CoreCols.GetString(TalriRo.Cols.ViTriKho, row);
                    // outputColumn picks the target column: ViTriKhoX for the issue lookup,
                    // ViTriKho otherwise.
                    if (outputColumn)
                        TalriRo.CoreCols.SetValue("ViTriKhoX", gridData, TalriRo.CoreCols.GetString(TalriRo.Cols.ViTriKho, row));
                    else
                        TalriRo.CoreCols.SetValue(TalriRo.Cols.ViTriKho, gridData, TalriRo.CoreCols.GetString(TalriRo.Cols.ViTriKho, row));
                    // The lot id, lot number and expiry date from the picked row are copied along
                    // with the location; the expiry is read as a DateTime, not a string.
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.IdLot, gridData, TalriRo.CoreCols.GetString(TalriRo.Cols.IdLot, row));
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.SoLot, gridData, TalriRo.CoreCols.GetString(TalriRo.Cols.SoLot, row));
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.HanDung, gridData, TalriRo.CoreCols.GetDateTime(TalriRo.Cols.HanDung, row));
                    cbo.ResetSelected();
                }
            };
        }

        /// <summary>
        /// Adds the parameters for the stock procedures. In lot mode it adds nothing at all while
        /// location management is off.
        /// </summary>
        internal static void AddStockParameters(FlatGridComboEditor cbo, bool lot, string warehouseColumn = "MaKho")
        {
            if (lot && !PosThietLap.QLViTriKho) return;
            IGridData gridData = cbo.CurrentGridData;
            // @MaHang takes the row's MaBienThe column value.
            cbo.AddParams("@MaHang", System.Data.SqlDbType.NVarChar, TalriRo.CoreCols.GetString(TalriRo.Cols.MaBienThe, gridData));
            string warehouse = TalriRo.CoreCols.GetString(warehouseColumn, gridData);
            if (string.IsNullOrEmpty(warehouse))
            {
                // On the issue and transfer voucher forms the fallback warehouse combo is
                // cboKhoXuat, and on any other form it is cboMaKho.
                string comboNoCmd = (gridData.FindForm() is EvteRo.Pos_Kho.S01F_PhieuXuatKho || gridData.FindForm() is EvteRo.Pos_Kho.S01F_PhieuChuyenKho)
                    ? "cboKhoXuat"
                    : "cboMaKho";
                PrineVo.SydaraComboBox combo = gridData.FindFormCombo(comboNoCmd);
                warehouse = combo?.SelectedValue ?? "";
            }
            cbo.AddParams("@MaKho", System.Data.SqlDbType.NVarChar, warehouse);
            // The cutoff date is tomorrow in lot mode and today in stock mode. For example,
            // editing on day D sends D+1 for lots and D for stock.
            cbo.AddParams("@DenNgay", System.Data.SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(lot ? DateTime.Today.AddDays(1) : DateTime.Today));
            if (lot)
            {
                // Lot mode adds @Type fixed at 0 and @SoLot taken from the row's SoLot column.
                cbo.AddParams("@Type", System.Data.SqlDbType.Int, 0);
                cbo.AddParams("@SoLot", System.Data.SqlDbType.NVarChar, TalriRo.CoreCols.GetString("SoLot", gridData));
            }
        }
    }
}
