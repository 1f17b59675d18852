/*
 * Lookup editor for the cboTrangThaiNK value list, usable only when
 * PosThietLap.IV_QuanLyTinhTrang_NK is set. aaInsertRowNull is enabled in every case.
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

using System.Linq;

namespace EvteRo.Lookup
{
    [LookupAttribute]
    class LookupTrangThaiNK : LookupEditor
    {
        public override bool AllowUse
           => PosThietLap.IV_QuanLyTinhTrang_NK;
        public override void Setup()
        {
            // The value list is requested inside a delegate, so GetValueList runs when
            // WithFetchTable invokes it, not while Setup runs.
            cbo.WithFetchTable(() => SysList.GetValueList("cboTrangThaiNK"));
            cbo.aaInsertRowNull = true;
        }
    }
}
