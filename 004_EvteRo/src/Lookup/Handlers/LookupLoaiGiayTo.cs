/*
 * Supplies document types from SysList.GetListLoaiGiayTo. A flat-grid pick writes the Code into
 * the editor and LoaiGiayTo, and the Name into NoiDungGiayTo.
 */
using TalriRo;
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    /// <summary>
    /// Lookup cho Loại giấy tờ (ThLHoSoNhanSu.GridHoSoNhanSu1).
    /// </summary>
    public sealed class LookupLoaiGiayTo : LookupDefinition
    {
        public LookupLoaiGiayTo()
        {
            Label = "Loại giấy tờ";
            ColumnHeaders = "Loại giấy tờ|Tên giấy tờ";
            ColumnWidths = "200|450";
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListLoaiGiayTo;

            ConfigureFlatGridCombo = cbo => cbo.aaInsertRowNull = true;
            OnFlatGridSelect = (cbo, row) =>
            {
                var data = cbo.CurrentGridData;
                if (data == null || row == null) return;
                data.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("LoaiGiayTo", data, CoreCols.GetString("Code", row));
                // NoiDungGiayTo is set only when the grid has that column, so grids without it can
                // still use this lookup.
                if (data.ContainsCol("NoiDungGiayTo")) CoreCols.SetValue("NoiDungGiayTo", data, CoreCols.GetString("Name", row));
            };
        }
    }
}
