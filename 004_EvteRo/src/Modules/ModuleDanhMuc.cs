/*
 * Defines the catalog module for ModuleType.lblCN2DanhMuc. Load registers the main catalog forms
 * at the top, bang-ke lists and group catalogs at the bottom, and many other catalogs on the
 * right, then titles the right and bottom sides. GetHideItem combines PosThietLap and
 * ThamSoHeThong feature flags, a CurrentUser.IsSuper check, and two keys added unconditionally.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.DanhMuc;
using EvteRo.MuaHang;
using EvteRo.Pos_DanhMuc;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleDanhMuc : ModuleItem
    {
        internal ModuleDanhMuc()
            : base(ModuleType.lblCN2DanhMuc)
        {
        }
        public override void Load()
        {
            // BangKeBottom and RightItem calls are interleaved near the end, for example
            // BkLoaiTienTeLoader and BkApprovalPoliciesLoader. Each goes to its own group whatever
            // its place in the chain.
            this.TopItem<S00F_HangHoa>()
                 .TopItem<FormKhachHangLoader>()
                 .TopItem<FormNccLoader>()
                 .TopItem<S00F_NhanVien>()
                 .TopItem<DmKhoLoader>()
                 .TopItem<DmPhiLoader>()
                 .TopItem<DmChungARLoader>()
                 .TopItem<DmChungIVLoader>()
                 .TopItem<DmLoaiXeLoader>()
                 .TopItem<DmHangXeLoader>()
                 .BangKeBottom<BkHangHoaLoader>()
                 .BangKeBottom<BkKhachHangLoader>()
                 .BangKeBottom<BkNccLoader>()
                 .BangKeBottom<BkNhanVienLoader>()
                 .BottomItem<DmNhomHangLoader>()
                 .BottomItem<DmNhomKhLoader>()
                 .BottomItem<DmBoPhanLoader>()
                 .RightItem<DmDVTLoader>()
                 .RightItem<DmPalletLoader>()
                 .RightItem<AllDmChungLoader>()
                 .RightItem<S00F_ViTriKho>()
                 .RightItem<DmThueSuatLoader>()
                 .RightItem<DmNganHangLoader>()
                 .RightItem<DmLoaiGcLoader>()
                 .RightItem<S00F_DieuKhoanTT>()
                 .RightItem<DmNghiepVuLoader>()
                 .RightItem<S02F_TaoBarCode>()
                 .RightItem<SYSF_ApprovalPolicies>()
                 .RightItem<DmCongTrinhLoader>()
                 .BangKeBottom<BkLoaiTienTeLoader>()
                 .RightItem<DmTyGiaLoader>()
                 .RightItem<DmMoHinhTonKhoAnToanLoader>()
                 .RightItem<DmHopDongLoader>()
                 .RightItem<DmKhaiBaoDuyetLoader>()
                 .RightItem<DmCongDoanGCLoader>()
                .BangKeBottom<BkApprovalPoliciesLoader>()
                 .WithRightTitle("Danh mục khác")
                 .WithBottomTitle("Bảng kê", false);
        }
        /// <summary>
        /// Unlike the other modules, this result is never empty, because "lblS009_TyGia" and
        /// "lbl_ApprovalRules" are added on every call.
        /// </summary>
        public override List<string> GetHideItem()
        {
            List<string> lst = Lists.New();
            // Added before any check, so this key is in the list whatever the settings.
            lst.Add("lblS009_TyGia");
            if (!PosThietLap.QLViTriKho)
                Lists.Adds(lst, "lblS009_DMViTriKho");
            if (!PosThietLap.DMInBarCode)
                Lists.Adds(lst, "lblS011_2InBarCode","lblS011_2InBarCode");
            if (!PosThietLap.YTPTBanHang)
                Lists.Adds(lst, "lblS009_DMSaleChung");
            if (!PosThietLap.QuanLySuaChua)
                Lists.Adds(lst, "S00F_DMLoaiXe", "S00F_DMHangXe");
            if (!PosThietLap.IsQLDuAn)
                Lists.Adds(lst, "S00F_DMCongTrinh");
            if (!PosThietLap.QLDaTienTe)
                Lists.Adds(lst, "lblS00T_LoaiTienTe");
            // Depends on the current user rather than a setting: any user who is not super gets
            // "lblS00F_NghiepVu" hidden.
            if (!CurrentUser.IsSuper)
                Lists.Adds(lst, "lblS00F_NghiepVu");
            //xetduyet
            if (!ThamSoHeThong.QLXetDuyet)
                Lists.Adds(lst, "lblsys_ApproverGroups", "lblsys_Approvers", "lblsys_ApprovalPolicies");
            // Added after all the checks, so this key is returned even when approval is enabled.
            Lists.Adds(lst, "lbl_ApprovalRules");
            return lst;
        }
    }
}
