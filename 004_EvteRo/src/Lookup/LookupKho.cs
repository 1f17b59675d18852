/*
 * Warehouse lookup. Setup optionally registers a SyncKho fetch delegate when
 * SyncManager.AllowSyncAdapter is on, and always configures S00S_GetCodeName_KhoHang with the
 * user's language, the user name and @Type 0. In a grid it binds Name to TenKho; standalone, it
 * adds a blank row. OnFormEvent preselects SyncKho's default warehouse when the form enters Insert
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;
using TalriRo;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using PrineVo.Sync;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using System.Data;
using EvteRo.Lookup;
using PrineVo.Controls;
using EvteRo.DataSync;

namespace EvteRo.Lookup
{
    [LookupAttribute("MaKho", "Kho hàng",MenuList = "lblS007_DMKho")]
    [LookupColumnCode("Mã kho", 200)]
    [LookupColumnName("Tên kho", 450)]
    public class LookupKho : LookupEditor
    {
        /// <summary>
        /// Only FormEntityMode.Insert is acted on. Other modes pass through with no selection
        /// change.
        /// </summary>
        public override void OnFormEvent(FormEntityEventArgs e)
        {
            if (e.Mode == FormEntityMode.Insert)
            {
                var rowKho = SyncKho.Self.DefaultValue;
                // Both the combo and SyncKho's DefaultValue must be non-null. If either is null,
                // nothing is selected.
                if (this.cbo != null && rowKho != null)
                {
                    this.cbo.SelectedValue = rowKho.MaKho;
                }
            }
        }

        public override void Setup()
        {
            if (SyncManager.AllowSyncAdapter)
                cbo.WithFetchTable(() =>
                {
                    // An empty filter string and an empty parameter dictionary are passed, so
                    // LoadComboData receives no filtering arguments.
                    Dictionary<string, object> pars = new Dictionary<string, object>();
                    return SyncKho.Self.LoadComboData("", pars);
                });

            cbo.AddStore("S00S_GetCodeName_KhoHang");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@User", System.Data.SqlDbType.NVarChar, CurrentUser.User);
            cbo.AddParams("@Type", System.Data.SqlDbType.SmallInt, 0);
            // Grid use binds Name into TenKho and sets no blank row. Standalone use skips the
            // binding and gets the blank row instead.
            if (cbo.CurrentGrid != null)
            {
                cbo.WithBindColToGrid(Cols.TenKho, "Name");
            }
            else
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
