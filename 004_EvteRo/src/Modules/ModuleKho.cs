/*
 * Defines the warehouse module for ModuleType.lblCN7Kho. Load registers stock documents and tools
 * at the top, three bang-ke lists in the top group through BangKeTop, further bang-ke lists and a
 * stock-check form at the bottom, and stock reports on the right. GetHideItem gathers keys by
 * feature, one group for each PosThietLap flag: requests, lot/date, storage location,
 * code-changing transfers, production, multiple units and catch weight.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.Pos_Kho;
using EvteRo.PosKho;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleKho : ModuleItem
    {
        internal ModuleKho()
            : base(ModuleType.lblCN7Kho)
        {
        }
        public override void Load()
        {
            // BangKeTop appears only in this module. It places the norm and request lists in the
            // top group, and the remaining bang-ke lists go to the bottom through BangKeBottom.
            this.TopItem<S01F_PhieuDeNghiNK>().TopItem<S01F_PhieuDeNghiXK>()
                .TopItem<PhieuNhapKhoLoader>().TopItem<S01F_PhieuXuatKho>()
                .TopItem<S01F_PhieuKiemKe>().TopItem<S01F_PhieuChuyenKho>()
                .TopItem<PhieuCKhoCMaLoader>()
                .TopItem<TinhGiaVonV2>()
                .TopItem<NhapKhoTPLoader>()
                .TopItem<S06F_KBDinhLuong>()
                .TopItem<S01F_SoDo_VTKho>()
                .TopItem<S01F_SoDo_Kho>()
                .TopItem<DmDkTonKhoLoader>()
                .BangKeTop<BkTinhDinhLuongLoader>()
                .BangKeTop<BkDeNghiNkLoader>()
                .BangKeTop<BkDeNghiXkLoader>()
                .BangKeBottom<BkPhieuNhapKhoLoader>()
                .BangKeBottom<BkPhieuNkThanhPhamLoader>()
                .BangKeBottom<BkPhieuXkLoader>()
                .BangKeBottom<BkPhieuCkLoader>()
                .BangKeBottom<BkPhieuCkCmLoader>()
                .BangKeBottom<BkPhieuNhapKhoCtLoader>()
                .BangKeBottom<BkPhieuNkThanhPhamCtLoader>()
                .BangKeBottom<BkPhieuXkCtLoader>()
                .BangKeBottom<BkPhieuCkCtLoader>()
                .BottomItem<S01F_KiemKeKho>()
                .RightItem<BcNhapXuatTonLoader>().RightItem<BcTonKhoLoader>()
                .RightItem<BcTheKhoLoader>()
                .RightItem<S07R_TongHopNhapXuat>()
                .RightItem<BcTonPivotLoader>()
                .RightItem<BcTonDuKienLoader>()
                .RightItem<BcThoiGianTonLoader>()
                .RightItem<BcTonKhoDaChieuLoader>()
                .RightItem<BcTheKhoNhieuDvtLoader>()
                .RightItem<BcNxtNhomHangLoader>()
                .RightItem<BcTonLotDateLoader>()
                .RightItem<BcChiTietNhapLotDateLoader>()
                .RightItem<BcChiTietXuatLotDateLoader>()
                .RightItem<BcNtpXnvlLoader>()
                .RightItem<BcTonNhieuDvtLoader>()
                .RightItem<BcTonViTriKhoLoader>()
                .RightItem<BcTonKhoCwLoader>()
                .RightItem<BcTonMinMaxLoader>()
                .RightItem<BcTonKhaDungLoader>();
        }
        /// <summary>
        /// Each flag adds its keys independently, so with every flag off the list holds all 22 keys
        /// from the seven groups.
        /// </summary>
        public override List<string> GetHideItem()
        {
            List<string> lst = Lists.New();
            // Four keys go together: the inbound and outbound request forms and their bang-ke
            // lists.
            if (!PosThietLap.IV_DeNghiNX)
                Lists.Adds(lst, "lbl01BK_DeNghiNK", "lbl01BK_DeNghiXK", "lblS01_DeNghiXK", "lblS01_DeNghiNK");

            if (!PosThietLap.IsQLLotDate)
                Lists.Adds(lst, "lblS413_BCTonKhoTheoLotDate", "lblS421_BCNHTheoLotDate", "lblS422_BCXHTheoLotDate");

            // These two keys are the exact names of the diagram forms registered in Load, written
            // as literals rather than nameof.
            if (!PosThietLap.QLViTriKho)
                Lists.Adds(lst, "S01F_SoDo_VTKho", "S01F_SoDo_Kho");

            if (!PosThietLap.IV_ChuyenKhoChuyenMa)
                Lists.Adds(lst, "lblS4041_CKCM", "lblS4041_BKPhieuCKhoCMa");

            // The production switch hides eight keys at once. These cover the norm declaration,
            // finished-goods receipts and their lists, the finished-goods/material report and the
            // material and norm calculation entries.
            if (!PosThietLap.IsQLSanXuat)
                Lists.Adds(lst, "lblS404_2KBDinhLuong", "lblS407_1BKKhaiBaoDL", "lblS401_PhieuNhapTP",
                    "lblS404_BKPhieuNhapTP", "lblS419_BCNTP_XNVL", "lblS407_TinhXuatNVL", "lblS404_BKCTPhieuNhapTP",
                    "lblS06_TinhDinhMuc");

            // The multi-unit and catch-weight checks below each hide a single report key.
            if (!PosThietLap.DMQuanLyMultiDVT)
                Lists.Adds(lst, "lblS415_BCTonKhoMultilDVT");

            if (!PosThietLap.IsQLCatchWeight)
                Lists.Adds(lst, "lblS416_BCTonKholDVTCW");

            return lst;
        }
    }
}
