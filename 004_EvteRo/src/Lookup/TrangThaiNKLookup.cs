/*
 * Fills a combo from the system value list keyed cboTrangThaiNK, and shows it only when
 * PosThietLap.IV_QuanLyTinhTrang_NK is set. In a grid, a selection copies Code into the cell
 * editor; outside a grid, an empty row is allowed.
 */
using System.Data;
using Sydara.Lookup;
using TalriRo;
using EvteRo;

namespace EvteRo.Lookup
{
    class TrangThaiNKLookup : PrineVo.SydaraLookup
    {

        public override System.Action<PrineVo.SydaraComboBox> ConfigureCombo
        {
            get => cbo => {
                cbo.WithFetchTable(() =>
                        PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiNK"));
                // Visibility is read from the setting each time the combo is configured.
                cbo.Visible = PosThietLap.IV_QuanLyTinhTrang_NK;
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
