/*
 * Loads the list of receipt-voucher types from DataFuncs.SysList.GetListLoaiThu.
 */
using PrineVo.Core;
using Sydara.Lookups;
using PrineVo;
using DataFuncs = PrineVo.Core.DataFuncs;

namespace EvteRo.Lookup.Handlers
{
    public class LookupLoaiPhieuThu : LookupDefinition
    {
        public LookupLoaiPhieuThu()
        {
            base.FetchTable = () => DataFuncs.SysList.GetListLoaiThu();
        }
    }
}
