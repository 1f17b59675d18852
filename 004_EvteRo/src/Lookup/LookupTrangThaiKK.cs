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

namespace EvteRo.Lookup
{
    /// <summary>
    /// Stock-count status picker built from the system list.
    /// </summary>
    [LookupAttribute]
    class LookupTrangThaiKK : LookupEditor
    {
        public override void Setup()
        {
            // A blank row lets the status stay unset.
            cbo.WithFetchTable(() => SysList.CboTrangThaiCT_KiemKho());
            cbo.aaInsertRowNull = true;
        }
    }
}
