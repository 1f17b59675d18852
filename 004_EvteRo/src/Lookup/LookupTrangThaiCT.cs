/*
 * Lookup editor for the cboTrangThaiCT value list, usable only when
 * PosThietLap.AR_QuanLyTinhTrang_HDS is set. Outside a grid it adds a blank row. When UseStatus is
 * on, it loads the list immediately and preselects the row marked as default.
 */
using System;
using System.Windows.Forms;

using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using EvteRo;
using TalriRo;
using TalriRo;
using PrineVo;
using EvteRo;
using C1.Win.C1FlexGrid;
using PrineVo;
using EvteRo;
using PrineVo.Core;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo;
using EvteRo;
using EvteRo;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Core;
using TalriRo;
using System.Reflection.Emit;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LookupTrangThaiCT : LookupEditor
    {
        public override bool AllowUse
          => PosThietLap.AR_QuanLyTinhTrang_HDS;
        public override void Setup()
        {
            cbo.WithFetchTable(() => SysList.GetValueList("cboTrangThaiCT"));
            // In a grid nothing is changed, so aaInsertRowNull is set only for standalone use.
            if (cbo.CurrentGrid != null)
            { }
            else
            {
                cbo.aaInsertRowNull = true;
            }
            if (cbo.UseStatus)
            {
                // Loading here, instead of waiting, is what makes DataSource available for reading
                // the default in the next step.
                cbo.LoadData(false);
                // If the table is missing or has no MacDinh column, the default step is skipped.
                // Otherwise the Code of the row with MacDinh='True' becomes the selected value.
                if (cbo.DataSource != null && cbo.DataSource.Columns.Contains("MacDinh"))
                {
                    string value = DataUtil.SelectOneReturnString(cbo.DataSource, "MacDinh='True'", "Code");
                    cbo.SelectedValue = value;
                }
            }
        }
    }
}
