/*
 * Sets up the ModuleType.MuaHang menu using a file-scoped namespace. Load registers six top types,
 * ten BangKe bottom types and ten right types in one chain. GetHideItem extends the list returned
 * by the base class with keys chosen by settings flags.
 */
using PrineVo.Menus;
using EvteRo.MuaHang;
using EvteRo.Pos_MuaHang;
using EvteRo.PosMuaHang;
using System.Collections.Generic;
using static PrineVo.Lists;

namespace EvteRo.Modules;

internal class ModuleMuaHang : ModuleItem
{
   internal ModuleMuaHang() : base(PrineVo.ModuleType.MuaHang) { }
   public override void Load()
   {
      TopItem(typeof(S03F_YeuCauMuaHang))
         .TopItem(typeof(S03F_DonDatHangMua))
         .TopItem(typeof(S03F_HoaDonMuaHang))
         .TopItem(typeof(FormHoaDonMuaGiaCongLoader))
         .TopItem(typeof(S03F_PhieuTraHangNCC))
         .TopItem(typeof(FormBangGiaMuaLoader))

         .BangKeBottom(typeof(BkYcMuaHangCtLoader))
         .BangKeBottom(typeof(BkDhMuaLoader))
         .BangKeBottom(typeof(BkHoaDonMuaLoader))
         .BangKeBottom(typeof(BkHoaDonGiaCongLoader))
         .BangKeBottom(typeof(BkTraHangNccLoader))
         .BangKeBottom(typeof(BkGiaMuaLoader))
         .BangKeBottom(typeof(BkDhMuaCtLoader))
         .BangKeBottom(typeof(BkHoaDonMuaCtLoader))
         .BangKeBottom(typeof(BkHoaDonGiaCongCtLoader))
         .BangKeBottom(typeof(BkTraHangNccCtLoader))

         .RightItem(typeof(BcTongHopMuaHangLoader))
         .RightItem(typeof(BcMuaHangNhomNccLoader))
         .RightItem(typeof(BcTongHopHangXuatTraNCCLoader))
         .RightItem(typeof(BcNhatKyMuaHangLoader))
         .RightItem(typeof(BcDonMuaTheoThangLoader))
         .RightItem(typeof(BcTinhHinhTHDonHangMuaLoader))
         .RightItem(typeof(BcTraHangNccThangLoader))
         .RightItem(typeof(BcMuaHangTheoThangLoader))
         .RightItem(typeof(BcTienDoMuaHangLoader))
      .RightItem(typeof(BcDuBaoNhapHangLoader));
   }
   public override List<string> GetHideItem()
   {
      // Starting from base.GetHideItem() instead of New() keeps any keys the base class supplies,
      // so this override only adds to them.
      var list = base.GetHideItem();
      // The same three keys are added when PosThietLap.IsQLSanXuat is true or when
      // ThamSoHeThong.IsQLGiaCong is false. If both conditions hold, each of those keys appears in
      // the list twice.
      if (PosThietLap.IsQLSanXuat) list.Adds("lblS302_HoaDonGC", "lblS305_BKHoaDonGC", "lblS305_BKCTHoaDonGC");
      if (!PrineVo.ThamSoHeThong.IsQLGiaCong) list.Adds("lblS302_HoaDonGC", "lblS305_BKHoaDonGC", "lblS305_BKCTHoaDonGC");
      if (!PosThietLap.AP_YeuCauMuaHang)
         list.Adds("lblS03F_BK_YCMuaHangCT", "lblS03F_YeuCauMuaHang");
      if (!PosThietLap.AP_DonHangMua)
         list.Adds("lblS301_DonDatHangMua", "lblS314_BCTinhHinhTHDDH", "lblS304_BKCTDonDathang");
      return list;
   }
}
