/*
 * Lists pallet entries from the shared catalogue table S00T_DMChung (PhanLoai 'Pallet', not
 * cancelled). Name returns Ten_E when @lang is 'e' and Ten_V otherwise. The SQL is registered with
 * @lang 'v', and OnStartEdit replaces that value with the current user's language before each
 * edit. In a grid, a pick writes the code into the editor and the name into TenPallet.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using C1.Win.C1FlexGrid;
using Sydara.Lookup;
using PrineVo;
using static PrineVo.Views;
using TalriRo;

namespace EvteRo.Lookup
{
    class PalletLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; } = false;

        public override Action<SydaraComboBox> OnStartEdit => delegate (SydaraComboBox cbo)
        {
            cbo.UpdateParam("@lang", CurrentUser.Language);
        };

        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.AddSQL("SELECT Ma as Code,'Name' = case when @lang = 'e' then  Ten_E else Ten_V end, Loai, Nhom, GhiChu FROM dbo.S00T_DMChung WHERE PhanLoai = @phanloai and isnull(huy,0) = 0 ");
            cbo.AddParams("@phanloai", System.Data.SqlDbType.NVarChar, "Pallet");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, "v");
            cbo.aaInsertRowNull = aaInsertRowNull;

            if (cbo.CurrentGrid != null)
            {
                
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    AdaGrid grid = (AdaGrid)cbo.CurrentGrid;
                    // On a grid that does not allow editing, picks are dropped without touching
                    // any cell.
                    if (!grid.AllowEditing)
                    {
                        return;
                    }
                    // A null row, or a current grid row of 0 or less, is ignored, so nothing is
                    // written when no data row is current.
                    if (dr != null && grid.Row > 0)
                    {
                        try
                        {
                            grid.EditorText = (Convert.ToString(CoreCols.GetString("Code", dr)));
                            CoreCols.SetValue("TenPallet",grid, CoreCols.GetString("Name", dr));
                        }
                        catch (Exception ex)
                        {
                            // A failure while writing is logged rather than rethrown; a value
                            // already placed in the editor stays there.
                            Msg.LogError(ex);
                        }
                    }
                });
            }
           
            
        };
    }
}
