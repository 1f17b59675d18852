/*
 * Sets up an employee picker whose selection defaults to the signed-in user on a new record and to
 * the record's own creator when viewing one. With the sync adapter enabled, the combo is bound to
 * SyncKhachHang and fetches partner data filtered to employees. In every case it also registers
 * the S00S_GetCodeNhame_NhanVien store with @lang. The two form-mode callbacks run later, when the
 * host form switches mode, and only set the selected value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using EvteRo.DataSync;
using Sydara.Lookup;

namespace EvteRo.Lookup
{
    public class CreatedUserLookup : SydaraLookup
    {
        protected override string MenuFormList { get { return "lblS010_1DSNhanVien"; } }

        public override Action<SydaraComboBox> ConfigureCombo
        {
            get
            {
                return cbo =>
                {
                    // A blank first row lets the creator be left unset.
                    cbo.aaInsertRowNull = true;
                    cbo.AllowEdit = false;
                    if (SyncManager.AllowSyncAdapter)
                    {
                        cbo.BindAdapter(SyncKhachHang.Self);
                        // The three flags ask the shared partner table for employees only: not
                        // customers (@IsKH) and not suppliers (@IsNCC).
                        cbo.WithFetchTable(()=>
                        {
                            var par = new System.Collections.Generic.Dictionary<string,object>();
                            par["@IsKH"] = false;
                            par["@IsNCC"] = false;
                            par["@IsNV"] = true;
                            return SyncKhachHang.Self.LoadComboData("", par);
                        });
                    }

                    // Registered even when the sync branch ran above, so both the store and the
                    // fetch delegate are configured on the same combo.
                    cbo.AddStore("S00S_GetCodeNhame_NhanVien");
                    cbo.AddParams("@lang", SqlDbType.NVarChar, lg);
                    
                    cbo.OnFormNewModeAction = e =>
                    {
                        // On a new document the creator is the current user's EmpID.
                        cbo.SelectedValue = CurrentUser.EmpID;;
                    };
                    cbo.OnFormViewModeAction = e =>
                    {
                        // On an existing document the stored creator code MaNVLap from the loaded
                        // record e.drInfo is shown, not the current user.
                        cbo.SelectedValue = CoreCols.GetString("MaNVLap", e.drInfo);
                    };
                };
            }
        }
    }
}
