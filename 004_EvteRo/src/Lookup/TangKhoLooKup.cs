/*
 * Lists S00T_DMTangKho rows with Huy = 0 as Code and Name, plus GhiChu, Loai and Nhom.
 */
using Sydara.Lookup;
using Sydara.Lookup;
using TalriRo;

namespace EvteRo.Lookup
{
    class TangKhoLooKup : PrineVo.SydaraLookup
    {
       
        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get => cbo => {
                cbo.AddSQL("select Code=Ma,Name=Ten_V,GhiChu,Loai,Nhom from S00T_DMTangKho where Huy=0");

                // With no grid host, the combo only lists rows.
                if (cbo.CurrentGrid == null) return;

                cbo.OnSelectedItem = (dr) =>
                {
                    var grid = cbo.CurrentGrid;

                    // A null row clears the editor text; otherwise Code goes to the editor and to
                    // the ViTriKho column.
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

    }
}
