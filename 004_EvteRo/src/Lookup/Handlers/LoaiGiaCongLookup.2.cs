/*
 * Defines a lookup over S00T_LoaiGC rows with Huy=0. When it is used inside a grid, the chosen
 * code and its DonGiaGC are copied into the current row, and then the row is recalculated.
 * ComboGrid_LoaiGiaCong attaches the lookup to a grid only when PosThietLap.IsQLM2 is set.
 */
using CoreCols = TalriRo.CoreCols;
using Sydara.Lookups;
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LoaiGiaCongLookup : LookupDefinition
    {
        public LoaiGiaCongLookup()
        {
            Label = "Loại gia công";
            
            SQL = "SELECT Code=MaGC,Name=TenGC_V,DonGiaGC,CongThuc,GhiChu FROM dbo.S00T_LoaiGC WHERE Huy=0";

            // These three pipe-separated lists are matched by position, and each has five entries,
            // so the Nth name, header and width describe the same column.
            ColumnNames   = "Code|Name|DonGiaGC|CongThuc|GhiChu";
            ColumnHeaders = "Mã|Tên|Giá|Công thức|Ghi chú";
            ColumnWidths  = "100|150|80|80|150";

            ConfigureCombo = cbo =>
            {
                if (cbo.CurrentGrid != null) cbo.OnSelectedItem = row =>
                {
                    var g = cbo.CurrentGrid;
                    g.EditorText = CoreCols.GetString("Code", row);
                    CoreCols.SetValue("LoaiGC", g, CoreCols.GetString("Code", row));
                    CoreCols.SetValue("DonGiaGC", g, CoreCols.GetDouble("DonGiaGC", row));
                    // This runs after DonGiaGC is written, so the recalculation sees the newly
                    // selected price.
                    PosUIHelper.CapNhatThanhTienGC(g);
                };
            };
        }

        public static void ComboGrid_LoaiGiaCong(AdaGrid g)
        {
            if (PosThietLap.IsQLM2)
            {
                g.RegisterComboEditor("LoaiGC", "LoaiGiaCongLookup");
            }
        }
    }
}
