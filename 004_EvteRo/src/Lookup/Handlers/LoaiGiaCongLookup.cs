/*
 * Defines a lookup over the active rows of S00T_LoaiGC (Huy=0) with code, name, price, formula and
 * note columns. When a row is picked in a form combo or a flat-grid combo, it writes the code into
 * the editor and the LoaiGC column, copies DonGiaGC into the grid row, then calls
 * CapNhatThanhTienGC on that row. The two ComboGrid_LoaiGiaCong overloads attach the lookup, by
 * its class name, to the LoaiGC column of an AdaGrid or FlatGrid, but only when PosThietLap.IsQLM2
 * is true.
 */
using PrineVo;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LoaiGiaCongLookup : Sydara.Lookups.LookupDefinition
    {
        public LoaiGiaCongLookup()
        {
            Label = "Loại gia công";
            SQL = "SELECT Code=MaGC,Name=TenGC_V,DonGiaGC,CongThuc,GhiChu FROM dbo.S00T_LoaiGC WHERE Huy=0";
            ColumnNames = "Code|Name|DonGiaGC|CongThuc|GhiChu";
            ColumnHeaders = "Mã|Tên|Giá|Công thức|Ghi chú";
            ColumnWidths = "100|150|80|80|150";
            // The handler is attached only if the combo already has grid data when configured, and
            // CapNhatThanhTienGC runs last, after LoaiGC and DonGiaGC are written.
            ConfigureForm = cbo => { if (cbo.CurrentGridData != null) cbo.OnSelectedItem = row => { var data = cbo.CurrentGridData; data.EditorText = TalriRo.CoreCols.GetString("Code", row); TalriRo.CoreCols.SetValue("LoaiGC", data, TalriRo.CoreCols.GetString("Code", row)); TalriRo.CoreCols.SetValue("DonGiaGC", data, TalriRo.CoreCols.GetDouble("DonGiaGC", row)); EvteRo.PosUIHelper.CapNhatThanhTienGC(data); }; };
            ConfigureFlatGridCombo = cbo => { if (cbo.CurrentGridData != null) cbo.OnSelectedItem = row => { var data = cbo.CurrentGridData; data.EditorText = TalriRo.CoreCols.GetString("Code", row); TalriRo.CoreCols.SetValue("LoaiGC", data, TalriRo.CoreCols.GetString("Code", row)); TalriRo.CoreCols.SetValue("DonGiaGC", data, TalriRo.CoreCols.GetDouble("DonGiaGC", row)); EvteRo.PosUIHelper.CapNhatThanhTienGC(data); }; };
        }

        public static void ComboGrid_LoaiGiaCong(AdaGrid g)
        {
            // When IsQLM2 is false, LoaiGC gets no combo editor at all.
            if (PosThietLap.IsQLM2)
            {
                g.RegisterComboEditor("LoaiGC",
                    "LoaiGiaCongLookup",
                    null,
                    null,
                    null
                );
            }
        }

        public static void ComboGrid_LoaiGiaCong(FlatGrid g)
        {
            if (PosThietLap.IsQLM2)
            {
                g.RegisterComboEditor("LoaiGC",
                    "LoaiGiaCongLookup",
                    null,
                    null,
                    null
                );
            }
        }
    }
}
