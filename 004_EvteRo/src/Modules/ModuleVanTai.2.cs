/*
 * Sets up the ModuleType.VanChuyen menu, enabled only when AppTypes.IsPos and
 * ThamSoHeThong.IsQLVanChuyen are both true. Load opens with three BangKe top calls and then adds
 * five top types. The bottom slot mixes BangKe bottom lists with BcLGRP loaders, and thirteen more
 * BcLGRP loaders go into the right slot. There is no GetHideItem override here, so ModuleItem
 * supplies the hidden keys.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.DanhMuc;
using EvteRo.PosVanChuyen;
using EvteRo.VanChuyen;

namespace EvteRo.Modules;

internal class ModuleVanTai : ModuleItem
{
   internal ModuleVanTai() : base(ModuleType.VanChuyen) { }
   public override bool Enabled => AppTypes.IsPos && ThamSoHeThong.IsQLVanChuyen;
   public override void Load()
   {
      BangKeTop(typeof(BkTuyenGhLoader))
         .BangKeTop(typeof(BkDinhMucDauXeLoader))
         .BangKeTop(typeof(BkDmBangGiaVcLoader))
         .TopItem(typeof(Pos_VanChuyen.LG_DonHangVC))
         .TopItem(typeof(Pos_VanChuyen.LG_LenhDieuXe))
         .TopItem(typeof(Pos_VanChuyen.LG_PhieuSuaChua))
         .TopItem(typeof(Pos_VanChuyen.LG_QuyetToanVC))
         .TopItem(typeof(DmChungLGLoader))
         .BottomItem(typeof(BcLGRP_TinhTrangDauXeLoader))
         .BangKeBottom(typeof(BkDonHangVcLoader))
         .BangKeBottom(typeof(BkLenDieuXeLoader))
         .BangKeBottom(typeof(BkQuyetToanVcLoader))
         .BangKeBottom(typeof(BkPhieuSuaChuaVcLoader))
         .BangKeBottom(typeof(BkKhauHaoDauXeLoader))
         .BangKeBottom(typeof(BkLuongVcLoader))
         .BottomItem(typeof(BcLGRP_BKCTChiPhiLoader))
         .BottomItem(typeof(BcLGRP_BKVCXeNgoaiLoader))
         .RightItem(typeof(BcLGRP_CPTheoXeLoader))
         .RightItem(typeof(BcLGRP_CPTheoLDXLoader))
         .RightItem(typeof(BcLGRP_CPTheoMaPhiLoader))
         .RightItem(typeof(BcLGRP_SDNhienLieuTheoLDXLoader))
         .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoXeLoader))
         .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoTaiXeLoader))
         .RightItem(typeof(BcLGRP_DoanhThuChiPhi_TheoLenhDXLoader))
         .RightItem(typeof(BcLGRP_CongNo_TongHopLoader))
         .RightItem(typeof(BcLGRP_CongNo_ChiTietLoader))
         .RightItem(typeof(BcLGRP_TinhHinhDonHangLoader))
         .RightItem(typeof(BcLGRP_ThongKeGiayToHHLoader))
         .RightItem(typeof(BcLGRP_PhanTichTheoXeLoader))
         .RightItem(typeof(BcLGRP_KhauHaoDauXeLoader));
   }

}
