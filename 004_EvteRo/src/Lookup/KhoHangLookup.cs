/*
 * Sets up a combo that shows Code and Name columns and reads S00S_GetCodeName_KhoHang with the
 * user's language, the user and @Type 0. When SyncManager.AllowSyncAdapter is on, the combo is
 * also bound to SyncKho.Self and fetches its table through LoadComboData with an empty filter. In
 * new-form mode it preselects SyncKho.Self's default MaKho. In a grid, a selection writes Code to
 * the editor and Name to TenKho; outside a grid, an empty row is allowed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Sydara.Lookup;
using LookupAttribute = PrineVo.LookupAttribute;
using LookupColumnAttribute = PrineVo.LookupColumnAttribute;

using TalriRo;
using PrineVo;
using PrineVo.Sync;
using static PrineVo.Views;

using EvteRo.DataSync;

namespace EvteRo.Lookup
{
    [Lookup]
    public class KhoHangLookup : SydaraComboBox
    {
        [LookupColumn("Code", "Mã", 140)]
        public string ColCode { get; set; }
        [LookupColumn(nameof(Name), "Tên", 280)]
        public string ColName { get; set; }

        protected override string MenuFormList => nameof(MenuKey.lblS007_DMKho);

        public override void Setup()
        {
            var cbo = this;
            if (SyncManager.AllowSyncAdapter)
            {
                cbo.BindAdapter(SyncKho.Self);
                cbo.WithFetchTable(() =>
                {
                    var pars = new Dictionary<string, object>();
                    return SyncKho.Self.LoadComboData("", pars);
                });
            }

            cbo.AddStore("S00S_GetCodeName_KhoHang");

            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@User", SqlDbType.NVarChar, CurrentUser.User);
            cbo.AddParams("@Type", SqlDbType.SmallInt, 0);

            cbo.OnFormNewModeAction = (e) =>
            {
                // The ?. yields null instead of throwing when SyncKho.Self has no DefaultValue.
                cbo.SelectedValue = SyncKho.Self.DefaultValue?.MaKho;
            };

            // The inherited flag is copied before the branch; outside a grid it is then forced to
            // true.
            cbo.aaInsertRowNull = aaInsertRowNull;
            if (cbo.CurrentGrid != null)
            {
                cbo.OnSelectedItem = (dr) =>
                {
                    var grd = cbo.CurrentGrid;
                    // Nothing is written when the grid is read-only, the row is null, or the
                    // grid's current Row is 0 or less.
                    if (!grd.AllowEditing) return;
                    if (dr != null && grd.Row > 0)
                    {
                        try
                        {
                            grd.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
                            CoreCols.SetValue(Cols.TenKho, grd, CoreCols.GetString("Name", dr));
                        }
                        catch (Exception ex)
                        {
                            // Write failures are logged through Msg.LogError instead of escaping
                            // the selection handler.
                            Msg.LogError(ex);
                        }
                    }
                };
            }
            else
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
