using System;
using System.Windows.Forms;

using Sydara.Lookup;
using TalriRoPos;
using TalriRo;
using TalriRo.Framework.Rows;
using PrineVo;
using TalriRo.Framework.Rows.WarehouseRows;
using TalriRoPos.Core;
using C1.Win.C1FlexGrid;
using PrineVo.Script;
using EvteRo.Pos_QL_BanHang;
using PrineVo.Core.StackRows;
using PrineVo.Lang;
using PrineVo.Core.FormPos;
using PrineVo.Core.TaiLieu;
using PrineVo.Company;
using TalriRoPos.Core.D00_PosProcess;
using TalriRoPos.Core.DataFolder;
using TalriRoPos.Core.SearchForm;
using EvteRo.Pos_QLSanXuat;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Core;
using TalriRo.Framework.QueryHelpers;
using System.Reflection.Emit;
using TalriRo.Framework.Tables;

namespace EvteRo.Lookup
{
    /// <summary>
    /// Sales document status picker; offered only when sales-invoice status tracking is on.
    /// </summary>
    [LookupAttribute]
    public class LookupTrangThaiCT : LookupEditor
    {
        public override bool AllowUse
          => PosThietLap.AR_QuanLyTinhTrang_HDS;
        public override void Setup()
        {
            cbo.WithFetchTable(() => SysList.GetValueList("cboTrangThaiCT"));
            // Blank row only outside a grid; grid cells get no blank entry.
            if (cbo.CurrentGrid != null)
            { }
            else
            {
                cbo.aaInsertRowNull = true;
            }
            // When the combo tracks status, load now so the default can be applied immediately.
            if (cbo.UseStatus)
            {
                cbo.LoadData(false);
                // Preselect the row whose MacDinh is 'True'; skipped if the list has no such
                // column.
                if (cbo.DataSource != null && cbo.DataSource.Columns.Contains("MacDinh"))
                {
                    string value = DataUtil.SelectOneReturnString(cbo.DataSource, "MacDinh='True'", "Code");
                    cbo.SelectedValue = value;
                }
            }
        }
    }
}
