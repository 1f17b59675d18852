/*
 * Lookup editor whose rows come from CboTrangThaiCT_KiemKho, with the blank row enabled. Unlike
 * the NK and XK status lookups, it does not override AllowUse.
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
    class LookupTrangThaiKK : LookupEditor
    {
        public override void Setup()
        {
            // The full namespace path is needed: inside this class, the simple name
            // LookupTrangThaiKK would resolve to the class itself, not to the handler in
            // EvteRo.Lookup.Handlers.
            cbo.WithFetchTable(() => EvteRo.Lookup.Handlers.LookupTrangThaiKK.CboTrangThaiCT_KiemKho());
            cbo.aaInsertRowNull = true;
        }
    }
}
