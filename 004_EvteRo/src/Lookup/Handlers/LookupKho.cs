/*
 * Holds warehouse-related lookups: the permission-filtered warehouse list, import voucher types,
 * and import and export status lists. KhoLookupDefinitions gives the simple list lookups one combo
 * setup. LookupKho also supplies static helpers that register its combo on a grid's MaKho column
 * and fill MaKho for a product. Those helpers draw on SyncHangHoa, the given combo, and SyncKho's
 * default.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;
using EvteRo.DataSync;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// In a grid, selecting a row writes its Code into the cell editor; outside a grid,
    /// aaInsertRowNull is turned on instead. The two overloads do the same thing for the two combo
    /// types.
    /// </summary>
    internal static class KhoLookupDefinitions
    {
        internal static void ConfigureGridOrNull(SydaraComboBox cbo)
        {
            if (cbo.CurrentGridData != null)
                cbo.OnSelectedItem = (row) => cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            else
                cbo.aaInsertRowNull = true;
        }
        internal static void ConfigureGridOrNull(FlatGridComboEditor cbo)
        {
            if (cbo.CurrentGridData != null)
                cbo.OnSelectedItem = (row) => cbo.CurrentGridData.EditorText = CoreCols.GetString("Code", row);
            else
                cbo.aaInsertRowNull = true;
        }
    }

    public sealed class LookupKho : LookupDefinition
    {
        public LookupKho()
        {
            Label = "Kho hàng";
            MenuFormList = "lblS007_DMKho";

            // Only warehouses returned by S00F_GetListPQKho for @User and @Type appear. Rows with
            // Huy set or with Stop set are excluded. @lang is supplied as well, though this query
            // does not reference it.
            SQL = "select Code=MaKho,[Name]=TenKho_V from dbo.S00T_DMKho a WITH(NOLOCK) INNER JOIN S00F_GetListPQKho(@User,@Type) b ON a.MaKho=b.Item WHERE (Huy IS NULL OR Huy=0) AND ISNULL(a.Stop,0)=0";
            ColumnHeaders = "Mã kho|Tên kho";
            ColumnWidths = "160|400";

            ConfigureForm = (cbo) =>
            {
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                cbo.AddParams("@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
                cbo.AddParams("@Type", System.Data.SqlDbType.SmallInt, (int)0);
                cbo.aaInsertRowNull = true;
            };

            ConfigureFlatGridCombo = (cbo) =>
            {
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                cbo.AddParams("@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
                cbo.AddParams("@Type", System.Data.SqlDbType.SmallInt, (int)0);
                // Unlike the form and search combos, the grid combo sets aaInsertRowNull to false.
                cbo.aaInsertRowNull = false;
            };

            ConfigureSearchCombo = (cbo) =>
            {
                cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
                cbo.AddParams("@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
                cbo.AddParams("@Type", System.Data.SqlDbType.SmallInt, (int)0);
                cbo.aaInsertRowNull = true;
            };

            // Re-reads CurrentUser.Language each time a grid edit starts, replacing the value
            // captured at configuration.
            OnFlatGridStartEdit = (cbo) => cbo.UpdateParam("@lang", CurrentUser.Language);

            OnFlatGridSelect = (cbo, row) =>
            {
                var g = cbo.CurrentGridData;
                // Selection is ignored when the grid is read-only, no row is chosen, or the
                // current grid row is not a data row.
                if (!g.AllowEditing || row == null || !g.IsDataRow(g.Row)) return;
                g.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue(Cols.TenKho, g, CoreCols.GetString("Name", row));
            };

            OnNewItem = (cbo, e) =>
            {
                // The SyncKho default is applied only while the combo is empty; with no default,
                // ?. yields null.
                if (cbo.IsEmpty)
                    cbo.SelectedValue = SyncKho.Self.DefaultValue?.MaKho;
            };
        }

        public static void ComboGrid_MaKho(AdaGrid g)
        {
            g.RegisterComboEditor("MaKho", "LookupKho");
        }
        public static void ComboGrid_MaKho(FlatGrid g)
        {
            g.RegisterComboEditor("MaKho", "LookupKho");
        }

        /// <summary>
        /// Order of precedence: the product's WarehouseID from SyncHangHoa, then the combo's
        /// selection, then SyncKho's default. The last two apply only while MaKho is empty. A
        /// product warehouse overwrites any existing MaKho but leaves TenKho unchanged. Grids
        /// without a MaKho column are not touched.
        /// </summary>
        public static void SetMaKho(IGridData g, string maBienThe, SydaraComboBox cbo = null)
        {
            if (g.ContainsCol("MaKho"))
            {
                RowHangHoa rowHH = null;
                // Any exception from the product lookup is swallowed and treated as no product
                // found.
                try { rowHH = SyncHangHoa.Self.FindById(maBienThe); } catch { }

                if (rowHH != null && !string.IsNullOrEmpty(rowHH.WarehouseID))
                {
                    g.SetValue("MaKho", rowHH.WarehouseID);
                }
                else if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g)) && cbo != null)
                {
                    g.SetValue("MaKho", cbo.SelectedValue);
                    g.SetValue("TenKho", cbo.SelectedName);
                }
                else if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g)))
                {
                    var rowKho = SyncKho.Self?.DefaultValue;
                    if (rowKho != null)
                    {
                        g.SetValue("MaKho", rowKho.MaKho);
                        g.SetValue("TenKho", rowKho.TenKho_V);
                    }
                }
            }
        }

        /// <summary>
        /// DataRow form of the first two steps. It has no SyncKho fallback, so with no product
        /// warehouse and no combo, an empty MaKho stays empty.
        /// </summary>
        public static void SetMaKho(DataRow dr, string maBienThe, SydaraComboBox cbo = null)
        {
            RowHangHoa rowHH = null;
            try { rowHH = SyncHangHoa.Self.FindById(maBienThe); } catch { }

            if (rowHH != null && !string.IsNullOrEmpty(rowHH.WarehouseID))
            {
                Fields.SetValue<string>(dr, "MaKho", rowHH.WarehouseID);
            }
            else if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) && cbo != null)
            {
                Fields.SetValue<string>(dr, "MaKho", cbo.SelectedValue);
                Fields.SetValue<string>(dr, "TenKho", cbo.SelectedName);
            }
        }
    }

    public sealed class LookupLoaiCTNhapKho : LookupDefinition
    {
        public LookupLoaiCTNhapKho()
        {
            Label = "Loại chứng từ nhập kho";
            // The import voucher types come from SysList and use the shared grid-or-null setup for
            // both combo types.
            FetchTable = () => PrineVo.Core.DataFuncs.SysList.CboLoaiCT_NhapKho();
            ConfigureForm = KhoLookupDefinitions.ConfigureGridOrNull;
            ConfigureFlatGridCombo = KhoLookupDefinitions.ConfigureGridOrNull;
        }
    }
    public sealed class LookupTrangThaiNK : LookupDefinition
    {
        public LookupTrangThaiNK()
        {
            Label = "Trạng thái nhập kho";
            FetchTable = () => PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiNK");
            // The form combo is cast to BaseEditor to set AllowEdit; the grid combo sets it
            // directly, and both are controlled by IV_QuanLyTinhTrang_NK.
            ConfigureForm = (cbo) =>
            {
                ((BaseEditor)cbo).AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            ConfigureFlatGridCombo = (cbo) =>
            {
                cbo.AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            // Each new item is set to the SysList default for cboTrangThaiNK, whatever the combo
            // held before.
            OnNewItem = (cbo, e) => cbo.SelectedValue = PrineVo.Core.DataFuncs.SysList.GetMacDinh("cboTrangThaiNK");
        }
    }
    public sealed class LookupTrangThaiXK : LookupDefinition
    {
        public LookupTrangThaiXK()
        {
            Label = "Trạng thái xuất kho";
            FetchTable = () => PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiXK");
            // Export status editing is controlled by the same IV_QuanLyTinhTrang_NK setting as
            // import status.
            ConfigureForm = (cbo) =>
            {
                ((BaseEditor)cbo).AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            ConfigureFlatGridCombo = (cbo) =>
            {
                cbo.AllowEdit = PosThietLap.IV_QuanLyTinhTrang_NK;
                KhoLookupDefinitions.ConfigureGridOrNull(cbo);
            };
            // Each new item is set to the SysList default for cboTrangThaiXK.
            OnNewItem = (cbo, e) => cbo.SelectedValue = PrineVo.Core.DataFuncs.SysList.GetMacDinh("cboTrangThaiXK");
        }
    }
}
