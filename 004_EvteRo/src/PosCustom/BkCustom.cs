/*
 * Exposes a static Load method whose body is empty, so calling it has no effect.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_GiaCong;

namespace EvteRo.PosCustom
{
    public class BkCustom
    {
        public static void Load()
        {
        }
    }
}
