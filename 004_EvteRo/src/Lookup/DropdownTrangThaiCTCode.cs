/*
 * Dropdown editor whose list comes from SysList.TrangThaiCT, keyed by Entity.Counter.Code.
 * Entity.Counter is read inside the fetch delegate, so it is read when the delegate is invoked,
 * not when Setup runs.
 */
using System.Linq;
using PrineVo;
using C1.Win.C1FlexGrid;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using EvteRo;
using PrineVo.Core;
using TalriRo;

namespace EvteRo.Lookup
{
    public class DropdownTrangThaiCTCode : DropdownEditor
    {
        public override void Setup()
        {
            WithFetchTable(() =>
            {
                var code = Entity.Counter;
                return SysList.TrangThaiCT(code.Code);
            });
        }
    }
}
