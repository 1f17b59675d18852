/*
 * Dropdown editor whose list comes from SysList.TrangThaiCT, keyed by Entity.Counter.MaCounter
 * rather than Code. Because the counter is read inside the delegate, its value is taken when the
 * delegate is invoked.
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
    public class DropdownTrangThaiCTMaCounter : DropdownEditor
    {
        public override void Setup()
        {
            WithFetchTable(() =>
            {
                var code = Entity.Counter;
                return SysList.TrangThaiCT(code.MaCounter);
            });
        }
    }
}
