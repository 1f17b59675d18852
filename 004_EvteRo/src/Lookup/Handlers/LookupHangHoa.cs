/*
 * Defines a product lookup over active rows of dbo.S00T_HangHoa (SuDung=1). When a row is picked,
 * it copies that row's code, name, unit columns and HSQDCW into the current grid row. Both combo
 * variants get the same handler, but only when the combo is attached to grid data. A standalone
 * combo still gets aaInsertRowNull but no selection handler.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupHangHoa : LookupDefinition
    {
        public LookupHangHoa()
        {
            Label = "Hàng hóa";
            SQL = SQL_HangHoa;
            // This body matches ConfigureFlatGridCombo line for line, so any change to the copied
            // columns has to be made in both.
            ConfigureForm = (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = delegate (DataRow row)
                    {
                        // A null row writes nothing, so the grid row keeps whatever MaHang,
                        // TenHang and unit values it already had.
                        if (row == null) return;
                        
                        IGridData gridData = cbo.CurrentGridData;
                        gridData.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("MaHang", gridData, CoreCols.GetString("Code", row));
                        CoreCols.SetValue("TenHang", gridData, CoreCols.GetString("Name", row));
                        CoreCols.SetValue("MaDVT", gridData, CoreCols.GetString("MaDVT", row));
                        CoreCols.SetValue("MaDVTCW", gridData, CoreCols.GetString("MaDVTCW", row));
                        // The query selects no HSDVTCB column, so a fixed 1 is written here
                        // instead of a value from the row.
                        CoreCols.SetValue("HSDVTCB", gridData, 1);
                        CoreCols.SetValue("HSQDCW", gridData, CoreCols.GetDouble("HSQDCW", row));
                    };
                }
            };
            ConfigureFlatGridCombo = (cbo) =>
            {
                cbo.aaInsertRowNull = true;
                if (cbo.CurrentGridData != null)
                {
                    cbo.OnSelectedItem = delegate (DataRow row)
                    {
                        if (row == null) return;
                        
                        IGridData gridData = cbo.CurrentGridData;
                        gridData.EditorText = CoreCols.GetString("Code", row);
                        CoreCols.SetValue("MaHang", gridData, CoreCols.GetString("Code", row));
                        CoreCols.SetValue("TenHang", gridData, CoreCols.GetString("Name", row));
                        CoreCols.SetValue("MaDVT", gridData, CoreCols.GetString("MaDVT", row));
                        CoreCols.SetValue("MaDVTCW", gridData, CoreCols.GetString("MaDVTCW", row));
                        CoreCols.SetValue("HSDVTCB", gridData, 1);
                        CoreCols.SetValue("HSQDCW", gridData, CoreCols.GetDouble("HSQDCW", row));
                    };
                }
            };
        }

        /// <summary>
        /// With BindItems off, only Code, Name, MaDVT, MaDVTCW and HSQDCW are returned. With it on,
        /// MaHang and descriptive and size columns are appended, and DoDay becomes 0 where ChieuDay
        /// is null. The constructor copies this string into SQL once, so a later BindItems change
        /// does not reach an existing instance.
        /// </summary>
        public static string SQL_HangHoa => $"select Code=MaHang, [Name]=TenHang_V, DVT AS MaDVT, MaDVTCW, HSQDCW" + (PosThietLap.BindItems ? $@",
    MaHang,
    NhomHang, QuiCach, MoTa, Model, Label, Origin, NamSX, MauSac,
    ChieuDai, ChieuRong, ChieuDay, KichThuoc,
    DoDay=ISNULL(ChieuDay, 0),
    KhoiLuong=KichThuoc,
    TrongLuong=TrongLuong" : "") + @" from dbo.S00T_HangHoa where SuDung=1";
    }
}
