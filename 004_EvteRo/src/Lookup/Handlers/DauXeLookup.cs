/*
 * Lists vehicles not marked Huy from S00T_DauXe. Inside a grid, picking one writes its code into
 * the editor and MaXe, and when the row's bindingQty is set it also copies TaiTrong into SoLuong.
 */
using System;
using System.Data;

using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo;

namespace EvteRo.Lookup.Handlers
{
    class DauXeLookup : SydaraLookup
    {
        public static DataTable GetData_DauXe()
        {
            // Huy and bindingQty are wrapped in isnull, so a missing Huy counts as active and a
            // missing bindingQty reads as 0, which never triggers the quantity copy.
            return Db.QueryReturnTable("SELECT Code = MaXe,Name=TenXe_V,TaiTrong,isnull(bindingQty,0) as bindingQty  FROM dbo.S00T_DauXe WHERE ISNULL(Huy,0) = 0");
        }


        protected override string MenuFormList => "lblLG_DMDauXe";
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {

            cbo.WithFetchTable(() => DauXeLookup.GetData_DauXe());
            cbo.aaInsertRowNull = true;
            if (cbo.CurrentGrid is not null)
            {
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (dr is null)
                    {
                        return;
                    }

                    grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                    CoreCols.SetValue("MaXe", grid, CoreCols.GetString("Code", dr));
                    // Both spellings of the column are checked with false as the default, so a
                    // table carrying either bindingQty or BindingQty enables the copy.
                    var bindingQty = CoreCols.GetBool("bindingQty", dr, false) || CoreCols.GetBool("BindingQty", dr, false);

                    if (bindingQty)
                    {
                        CoreCols.SetValue("SoLuong", grid, CoreCols.GetDouble("TaiTrong", dr));
                    }

                };
            }
        };

    }


}
