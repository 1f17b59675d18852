/*
 * Fills a combo with the table returned by LookupTrangThaiKK.CboTrangThaiCT_KiemKho. In a grid, a
 * selection copies its Code into the cell editor; outside a grid, the combo instead offers an
 * empty row.
 */
using System.Data;
using Sydara.Lookup;
using TalriRo;
using EvteRo;

namespace EvteRo.Lookup
{
    class TrangThaiKKLookup : PrineVo.SydaraLookup
    {

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get => cbo => {
                // The table is fetched through the delegate, not loaded at this point.
                cbo.WithFetchTable(() => EvteRo.Lookup.Handlers.LookupTrangThaiKK.CboTrangThaiCT_KiemKho());
                if (cbo.CurrentGrid != null)
                {
                    cbo.OnSelectedItem = dr =>
                    {
                        var grid = cbo.CurrentGrid;

                        grid.EditorText = CoreCols.GetString("Code", dr);
                    };
                }
                else
                {
                    cbo.aaInsertRowNull = true;
                }
            };
        }
    }
}
