/*
 * Registers the module's forms, listings and reports in Load, then extends the base class's hide
 * list in GetHideItem using PosThietLap and ThamSoHeThong flags. This class has no Enabled
 * override, so availability comes from ModuleItem.
 */
using PrineVo;
using PrineVo.Menus;
using EvteRo.MuaHang;
using EvteRo.Pos_MuaHang;
using EvteRo.PosMuaHang;

namespace EvteRo.Modules
{
    class ModuleMuaHang : ModuleItem
    {
        internal ModuleMuaHang() : base(ModuleType.lblCN6MuaHang)
        {
        }

        public override void Load()
        {
            this
                .TopItem(typeof(S03F_YeuCauMuaHang))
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
                .RightItem(typeof(BcDuBaoNhapHangLoader))
                ;
        }

        public override System.Collections.Generic.List<string> GetHideItem()
        {
            // Extends the list from the base class rather than starting empty, so base entries
            // stay in the result and the keys below are appended after them.
            var list = base.GetHideItem();
            // The same three keys are added in two cases: PosThietLap.IsQLSanXuat true, or
            // ThamSoHeThong.IsQLGiaCong false. When both hold, both blocks add them.
            if (PosThietLap.IsQLSanXuat)
            {
                Lists.Adds(list, "lblS302_HoaDonGC", "lblS305_BKHoaDonGC", "lblS305_BKCTHoaDonGC");
            }

            if (PrineVo.ThamSoHeThong.IsQLGiaCong == false)
            {
                Lists.Adds(list, "lblS302_HoaDonGC", "lblS305_BKHoaDonGC", "lblS305_BKCTHoaDonGC");
            }

            // Each AP_ flag that is false adds its own keys. For example, AP_YeuCauMuaHang false
            // with AP_DonHangMua true adds only lblS03F_BK_YCMuaHangCT and lblS03F_YeuCauMuaHang
            // to the base entries.
            if (PosThietLap.AP_YeuCauMuaHang == false)
            {
                Lists.Adds(list, "lblS03F_BK_YCMuaHangCT", "lblS03F_YeuCauMuaHang");
            }

            if (PosThietLap.AP_DonHangMua == false)
            {
                Lists.Adds(list, "lblS301_DonDatHangMua", "lblS314_BCTinhHinhTHDDH", "lblS304_BKCTDonDathang");
            }

            return list;
        }
    }
}
