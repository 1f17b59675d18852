/*
 * Defines a lookup over active rows of dbo.S00T_DauXe, and two static helpers that attach a combo
 * to a grid's MaXe column. The helpers choose this lookup or LookupGridPallet from a POS setting.
 * Picking a row writes its code into the cell and can also fill SoLuong from the row's TaiTrong.
 */
using System.Data;
using TalriRo;
using PrineVo;
using Sydara.Lookups;

namespace EvteRo.Lookup.Handlers
{
    public sealed class LookupGridDauXe : LookupDefinition
    {
        public static void ComboGrid_DauXe(AdaGrid g)
        {
            // Both overloads make the same choice; when IsQLDauXePos is false, MaXe is edited
            // through LookupGridPallet instead.
            if (PosThietLap.IsQLDauXePos)
            {
                g.RegisterComboEditor("MaXe", "LookupGridDauXe");
            }
            else 
            {
                g.RegisterComboEditor("MaXe", "LookupGridPallet");
            }
        }
        public static void ComboGrid_DauXe(FlatGrid g)
        {
            if (PosThietLap.IsQLDauXePos)
            {
                g.RegisterComboEditor("MaXe", "LookupGridDauXe");
            }
            else
            {
                g.RegisterComboEditor("MaXe", "LookupGridPallet");
            }
        }

        public LookupGridDauXe()
        {
            Label = "Đầu xe";
            MenuFormList = "lblLG_DMDauXe";

            // isnull turns a NULL bindingQty into 0, so that row reads as false when selected, and
            // rows with Huy set are left out.
            FetchTable = () => Db.QueryReturnTable(@"SELECT Code=MaXe,Name=TenXe_V,TaiTrong,isnull(bindingQty,0) as bindingQty FROM dbo.S00T_DauXe WHERE ISNULL(Huy,0)=0");

            ConfigureFlatGridCombo = (cbo) => cbo.aaInsertRowNull = true;

            OnFlatGridSelect = (cbo, row) =>
            {
                if (row == null) return;
                var g = cbo.CurrentGridData;
                if (g == null) return;

                g.EditorText = CoreCols.GetString("Code", row);
                CoreCols.SetValue("MaXe", g, CoreCols.GetString("Code", row));
                // When neither spelling of the flag is true, SoLuong keeps its current value.
                if (CoreCols.GetBool("bindingQty", row, false) || CoreCols.GetBool("BindingQty", row, false))
                    CoreCols.SetValue("SoLuong", g, CoreCols.GetDouble("TaiTrong", row));
            };
        }
    }
}
