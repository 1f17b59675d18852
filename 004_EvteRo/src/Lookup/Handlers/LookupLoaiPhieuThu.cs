/*
 * Lookup with no label or SQL of its own; its rows come from the system list GetListLoaiThu on
 * every fetch.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using System;
using System.Data;
using System.Linq;
namespace EvteRo.Lookup.Handlers
{
    public  class LookupLoaiPhieuThu : LookupDefinition
    {
        public LookupLoaiPhieuThu() {
            FetchTable = new Func<DataTable>(() => PrineVo.Core.DataFuncs.SysList.GetListLoaiThu());
        }
    }
}
