/*
 * Sets up the ModuleType.KhuyenMai menu. Load registers its form, loader and report types in
 * slots, and GetHideItem collects keys to hide in two groups of five.
 */
using PrineVo.Menus;
using EvteRo.KhuyenMai;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_KhuyenMai;
using EvteRo.PosKhuyenMai;
using System.Collections.Generic;
using static PrineVo.Lists;

namespace EvteRo.Modules
{
   internal class ModuleKhuyenMai : ModuleItem
   {

      internal ModuleKhuyenMai() : base(PrineVo.ModuleType.KhuyenMai) { }

      /// <summary>
      /// The module is enabled when either ThamSoHeThong flag is true. GetHideItem, however, reads
      /// the flags with the same names from PosThietLap. So an enabled module can still hide a
      /// whole group, for example all five promotion keys when PosThietLap.QuanLyCTKM is false.
      /// </summary>
      public override bool Enabled => PrineVo.ThamSoHeThong.QuanLyTheVip || PrineVo.ThamSoHeThong.QuanLyCTKM;

      public override void Load()
      {
         TopItem(typeof(DmLoaiTheVipLoader))
            .TopItem(typeof(S07F_TheVip))
            .TopItem(typeof(S07F_DoiDiem))
            .TopItem(typeof(S07F_KhuyenMaiHoaDon))
            .TopItem(typeof(S07F_KhuyenMaiMaHang))
            .TopItem(typeof(S07F_KhuyenMaiHangTangHang))
            .BottomItem(typeof(S07F_BK_TheVip))
            .BangKeBottom(typeof(BkKhuyenMaiLoader))
            .BottomItem(typeof(S07F_KhaiBaoMucChietKhau))
            .RightItem(typeof(BcDoanhSoTheVipLoader))
            .RightItem(typeof(BcBanHangTheVipLoader))
            .RightItem(typeof(S07F_BCDoanhSoTheVipChiTiet));
      }

      public override List<string> GetHideItem()
      {
         var list = New();

         if (!PosThietLap.QuanLyTheVip)
            list.Adds("lblS230_BCDoanhSoTheVip", "lblS601_TheVIP", "lblS606_DSTheVip", "lblS231_BCBanHangTheoTheVip", "lblS608_DoiDiem");

         if (!PosThietLap.QuanLyCTKM)
            list.Adds("lblS602_KMChietKhau", "lblS607_DSKhuyenMai", "lblS604_KMTheoHD", "lblS605_KMTheoHangHoa", "lblS603_KMTangHang");

         return list;
      }
   }
}
