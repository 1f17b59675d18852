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
    /// Stock-issue status picker; offered only when the status-tracking setting checked here is on.
    /// </summary>
    [LookupAttribute]
    class LookupTrangThaiXK : LookupEditor
    {
        /// <summary>
        /// Gated by the same IV_QuanLyTinhTrang_NK setting as the receipt status lookup.
        /// </summary>
        public override bool AllowUse
           => PosThietLap.IV_QuanLyTinhTrang_NK;
        public override void Setup()
        {
            // Values come from the "cboTrangThaiXK" value list; a blank row is allowed.
            cbo.WithFetchTable(() => SysList.GetValueList("cboTrangThaiXK"));
            cbo.aaInsertRowNull = true;
        }
    }
}
