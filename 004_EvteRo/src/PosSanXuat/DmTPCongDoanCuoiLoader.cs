/*
 * Lists products from S00T_HangHoa that have IsTP = 1, keyed by MaHang, for assigning a stage to
 * each.
 */
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.DanhMuc;
using EvteRo.Lookup.Handlers;
using System;
using System.Linq;
using C1.Win.C1FlexGrid;
using TalriRo.Dynamics;
using System.Windows.Forms;
using TalriRo;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;

namespace EvteRo.PosSanXuat
{
    [MenuForm("S06F_TPCongDoanCuoi", "S06F_TPCongDoanCuoi")]
    public class DmTPCongDoanCuoiLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S06F_TPCongDoanCuoi", "S06F_TPCongDoanCuoi", "Thành phẩm công đoạn cuối")
            .WithColID("MaHang")
            .WithSQL(@"select MaHang, TenHang_V, Text1,text2 as TenCD from S00T_HangHoa where IsTP = 1 ")
            .WithUpdateSQL(@"select MaHang, TenHang_V, Text1,text2 as TenCD from S00T_HangHoa where IsTP = 1")
            .WithComboEditor("Text1", "LookupCongDoanSX")
            .WithLockFieldGv("MaHang", "TenHang_V")
            .WithLockRowGv("Text1", "HT");
    }
}
