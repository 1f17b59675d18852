/*
 * Configures a product-group combo that binds to SyncNhomHang and fetches from its LoadComboData,
 * with no sync-adapter check. In a grid, a pick writes Code into the editor and MaNhom, and Name
 * into TenNhom.
 */
using System;
using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using EvteRo.DataSync; using TalriRo; using System.Data;

namespace EvteRo.Lookup.Handlers
{
    class NhomHangLookup : SydaraLookup

    {
        protected override string MenuFormList => "lblS003_NhomHH";

        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.BindAdapter(SyncNhomHang.Self);
            cbo.WithFetchTable(() => SyncNhomHang.Self.LoadComboData());

            // aaInsertRowNull ends up true on both branches; only the grid branch attaches a
            // selection handler.
            if (cbo.CurrentGrid is not null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (dr is null)
                    {
                        return;
                    }

                    grid.EditorText = CoreCols.GetString("Code", dr);
                    CoreCols.SetValue("MaNhom", grid, CoreCols.GetString("Code", dr));
                    CoreCols.SetValue("TenNhom", grid, CoreCols.GetString("Name", dr));
                };
            }
            else
            {
                // form master
                cbo.aaInsertRowNull = true;
            }
        };
        
    }

}
