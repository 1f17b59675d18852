using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.Excel;
using TalriRo.FileNames;
using TalriRo.OData;
using TalriRo.ULog;
using TalriRoSale.BaoHanhs;
using TalriRoSale.S08;
using TalriRoSale.Secss;
using TalriRoSale.XuatXu;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_GiaCong;
using static EvteRo.S04.S041F_PhieuCMTT07;
using EvteRo.Pos_PXBT;
using EvteRo.Pos_PNK2;
using EvteRo.Pos_3S;
using EvteRo.QLBH;

namespace EvteRo.PosCustom
{
    public class BkCustom
    {
        /// <summary>
        /// Load has an empty body, so calling it has no effect.
        /// </summary>
        public static void Load()
        {
        }
    }
}
