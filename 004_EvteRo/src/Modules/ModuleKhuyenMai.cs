/*
 * Registers this module's forms, listings and reports in one Load chain, and builds its hide list
 * in GetHideItem from two PosThietLap flags, while Enabled reads two ThamSoHeThong flags instead.
 */
using PrineVo;
using PrineVo.Menus;
using EvteRo.KhuyenMai;
using EvteRo.Pos_KhuyenMai;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleKhuyenMai : ModuleItem
    {
        internal ModuleKhuyenMai() : base(ModuleType.lblCN3KhuyenMai)
        {
        }

        /// <summary>
        /// True when at least one of the two ThamSoHeThong flags is set; false only when both are
        /// off.
        /// </summary>
        public override bool Enabled => PrineVo.ThamSoHeThong.QuanLyTheVip || PrineVo.ThamSoHeThong.QuanLyCTKM;

        public override void Load()
        {
            this
                .TopItem(typeof(DmLoaiTheVipLoader))
                .TopItem(typeof(S07F_TheVip))
                .TopItem(typeof(S07F_DoiDiem))
                .TopItem(typeof(S07F_KhuyenMaiHoaDon))
                .TopItem(typeof(S07F_KhuyenMaiMaHang))
                .TopItem(typeof(S07F_KhuyenMaiHangTangHang))
                .BottomItem(typeof(S07F_BK_TheVip))
                .BangKeBottom(typeof(BkKhuyenMaiLoader))
                .BottomItem(typeof(S07F_KhaiBaoMucChietKhau))

                .RightItem(typeof(PosKhuyenMai.BcDoanhSoTheVipLoader))
                .RightItem(typeof(PosKhuyenMai.BcBanHangTheVipLoader))
                .RightItem(typeof(PosKhuyenMai.BcDoanhSoTheVipChiTietLoader))
                ;
        }

        public override List<string> GetHideItem()
        {
            // Starts from a new list instead of base.GetHideItem(), so nothing the base class
            // returns is part of this result.
            var list = Lists.New();
            // Each false PosThietLap flag adds its own five keys: both false gives all ten, both
            // true returns the list as created.
            if (PosThietLap.QuanLyTheVip == false)
            {
                Lists.Adds(list, "lblS230_BCDoanhSoTheVip", "lblS601_TheVIP", "lblS606_DSTheVip", "lblS231_BCBanHangTheoTheVip", "lblS608_DoiDiem");
            }

            if (PosThietLap.QuanLyCTKM == false)
            {
                Lists.Adds(list, "lblS602_KMChietKhau", "lblS607_DSKhuyenMai", "lblS604_KMTheoHD", "lblS605_KMTheoHangHoa", "lblS603_KMTangHang");
            }

            return list;
        }
    }
}
