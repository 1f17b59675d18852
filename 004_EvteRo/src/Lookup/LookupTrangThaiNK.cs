using Sydara.Lookup;
using TalriRoPos;
using TalriRo;
using TalriRo.Framework.Rows;
using TalriRo.Framework.Rows.WarehouseRows;
using PrineVo;
using TalriRoPos.Core;
using C1.Win.C1FlexGrid;
using PrineVo.Script;
using EvteRo.Pos_QL_BanHang;
using PrineVo.Core.StackRows;
using PrineVo.Core.DataFuncs;
using PrineVo.Lang;
using PrineVo.Core.FormPos;
using PrineVo.Core.TaiLieu;
using PrineVo.Company;
using TalriRoPos.Core.D00_PosProcess;
using TalriRoPos.Core.DataFolder;
using TalriRoPos.Core.SearchForm;
using EvteRo.Pos_QLSanXuat;
using PrineVo.Controls;
using PrineVo.Core;
using static System.Windows.Forms.AxHost;
using TalriRo.Framework.QueryHelpers;

using System.Linq;

namespace EvteRo.Lookup
{
    /// <summary>
    /// Stock-receipt status picker; offered only when receipt status tracking is on.
    /// </summary>
    [LookupAttribute]
    class LookupTrangThaiNK : LookupEditor
    {
        public override bool AllowUse
           => PosThietLap.IV_QuanLyTinhTrang_NK;
        public override void Setup()
        {
            // Values come from the "cboTrangThaiNK" value list; a blank row is allowed.
            cbo.WithFetchTable(() => SysList.GetValueList("cboTrangThaiNK"));
            cbo.aaInsertRowNull = true;
        }
    }
}
