/*
 * Loads the list of expense-voucher types from DataFuncs.SysList.GetListLoaiChi.
 */
using PrineVo.Core;
using Sydara.Lookups;
using DataFuncs = PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public class LookupLoaiPhieuChi : LookupDefinition
    {
        public LookupLoaiPhieuChi()
        {
            base.FetchTable = () => DataFuncs.SysList.GetListLoaiChi();
        }
    }
}
