/*
 * Configures a warehouse combo backed by S00S_GetCodeName_KhoHang with language, user and type 0,
 * plus a SyncKho fetch when the sync adapter is allowed. Each edit start refreshes @lang from the
 * current language. Forms in new mode preselect SyncKho's default warehouse. In a grid, a pick
 * writes the code and TenKho only when the grid allows editing and the row index is above 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls; using TalriRo; using EvteRo.DataSync; using static PrineVo.Views;

namespace EvteRo.Lookup.Handlers
{
    class KhoLookup : SydaraLookup
    {
        public bool aaInsertRowNull { get; set; }

        protected override string MenuFormList => "lblS007_DMKho";

        public override Action<SydaraComboBox>? OnStartEdit
        {
            get => (cbo) =>
            {
                cbo.UpdateParam("@lang", CurrentUser.Language);
            };
        }


        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {
            cbo.WithHeaderWidth("Mã kho|Tên kho", "160|400");

            if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
            {
                cbo.BindAdapter(SyncKho.Self);
                cbo.WithFetchTable(() =>
                {
                    var p = new Dictionary<string, object>();

                    // The parameter dictionary is passed empty, so the warehouse fetch is not
                    // filtered by user or type the way the store is.
                    return SyncKho.Self.LoadComboData(string.Empty, p);
                });
            }

            cbo.AddStore("S00S_GetCodeName_KhoHang");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
            cbo.AddParams("@Type", System.Data.SqlDbType.SmallInt, 0);


            cbo.OnFormNewModeAction = new(e =>
            {
                // When SyncKho has no DefaultValue, the null-conditional gives null, so
                // SelectedValue is cleared rather than an exception being thrown.
                cbo.SelectedValue = SyncKho.Self.DefaultValue?.MaKho;
            });

            cbo.OnFormViewModeAction = new(e =>
            {
            });



            // The instance flag applies first. The master-form branch below overwrites it with
            // true, so the flag only survives in the grid case.
            cbo.aaInsertRowNull = aaInsertRowNull;

            if (cbo.CurrentGrid is not null)
            {
                cbo.OnSelectedItem = (dr) =>
                {

                    var grid = cbo.CurrentGrid;

                    if (!grid.AllowEditing)
                    {
                        return;
                    }

                    // Both a null row and grid.Row 0 are skipped; for example, a pick while Row is
                    // 0 writes nothing, while Row 1 fills the editor and TenKho.
                    if (dr is not null && grid.Row > 0)
                    {
                        try
                        {
                            grid.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                            CoreCols.SetValue(Cols.TenKho, grid, CoreCols.GetString("Name", dr));
                        }
                        catch (Exception ex)
                        {
                            Msg.LogError(ex);
                        }
                    }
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
