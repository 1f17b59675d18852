/*
 * Defines the MoHinhGia lookup, filled from SysList.GetListMoHinhGia. It registers the lookup as
 * the MoHinhGia column editor on AdaGrid or FlatGrid only when PosThietLap.IsQLCatchWeight is on.
 * Picking a row writes its Code into MoHinhGia and resets the row's price column from the GiaDVTCB
 * or GiaDVTCW value already on that grid row.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System.Data;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupMoHinhGia : LookupDefinition
    {
        public LookupMoHinhGia()
        {
            Label = "Mô hình giá";
            FetchTable = PrineVo.Core.DataFuncs.SysList.GetListMoHinhGia;
            ConfigureForm = (cbo) =>
            {
                // Without grid data no handler is attached, so a standalone combo only offers the
                // list.
                if (cbo.CurrentGridData == null) return;
                cbo.OnSelectedItem = delegate (DataRow row)
                {
                    if (row == null) return;
                    var gridData = cbo.CurrentGridData;
                    // Grids lacking a MoHinhGia column are left unchanged, including their price
                    // column.
                    if (!gridData.ContainsCol("MoHinhGia")) return;
                    // The price column is GiaBan when the grid's form is S04F_HoaDonBanSi, and
                    // DonGia on other forms.
                    var thanhTienCol = CoreCols.Is("S04F_HoaDonBanSi",
                        gridData.FindForm()?.Name) ? "GiaBan" : "DonGia";
                    gridData.EditorText = CoreCols.GetString("Code", row);
                    gridData.SetValue(gridData.Row, "MoHinhGia",  CoreCols.GetString("Code", row));
                    // A Code below 2 picks GiaDVTCB and 2 or more picks GiaDVTCW, with 0 given as
                    // the GetInt fallback. E.g. Code "1" gives GiaDVTCB and "2" gives GiaDVTCW.
                    gridData.SetValue(gridData.Row, thanhTienCol,
                        CoreCols.GetInt("Code", row, 0) < 2 ? CoreCols.GetDouble("GiaDVTCB", gridData) :
                        CoreCols.GetDouble("GiaDVTCW", gridData));
                };
            };
            ConfigureFlatGridCombo = (cbo) =>
            {
                if (cbo.CurrentGridData == null) return;
                cbo.OnSelectedItem = delegate (DataRow row)
                {
                    if (row == null) return;
                    var gridData = cbo.CurrentGridData;
                    if (!gridData.ContainsCol("MoHinhGia")) return;
                    var thanhTienCol = CoreCols.Is("S04F_HoaDonBanSi",
                        gridData.FindForm()?.Name) ? "GiaBan" : "DonGia";
                    gridData.EditorText = CoreCols.GetString("Code", row);
                    gridData.SetValue(gridData.Row, "MoHinhGia",  CoreCols.GetString("Code", row));
                    gridData.SetValue(gridData.Row, thanhTienCol,
                        CoreCols.GetInt("Code", row, 0) < 2 ? CoreCols.GetDouble("GiaDVTCB", gridData) :
                        CoreCols.GetDouble("GiaDVTCW", gridData));
                };
            };
        }
        /// <summary>
        /// When catch-weight is off, this method registers nothing for the MoHinhGia column.
        /// </summary>
        public static void ComboGrid_MoHinhGia(AdaGrid g)
        {
            if (PosThietLap.IsQLCatchWeight)
            {
                g.RegisterComboEditor("MoHinhGia", "LookupMoHinhGia", null, null, null);
            }
        }
        public static void ComboGrid_MoHinhGia(FlatGrid g)
        {
            if (PosThietLap.IsQLCatchWeight)
            {
                g.RegisterComboEditor("MoHinhGia", "LookupMoHinhGia", null, null, null);
            }
        }
    }
}
