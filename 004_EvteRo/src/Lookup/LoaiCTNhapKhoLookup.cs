/*
 * Lookup editor whose rows come from SysList.CboLoaiCT_NhapKho, passed as a delegate to
 * WithFetchTable.
 */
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
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core;
using PrineVo;
using EvteRo;
using EvteRo;
using PrineVo.Controls;
using PrineVo.Core;
using static System.Windows.Forms.AxHost;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    public class LoaiCTNhapKhoLookup : LookupEditor
    {
        public override void Setup()
        {
            cbo.WithFetchTable(() => SysList.CboLoaiCT_NhapKho());
            // Unlike the lookups that check CurrentGrid first, this one sets aaInsertRowNull to
            // true in every case, for grid use and standalone use alike.
            cbo.aaInsertRowNull = true;
        }
    }
}
