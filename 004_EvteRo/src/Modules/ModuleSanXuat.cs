/*
 * Registers the module's screens in Load in three blocks: a general set, an SXKinh set and
 * S06F_ExportGiaCong. GetHideItem then appends one of two static name arrays to the base list,
 * chosen by PosThietLap.SXKinh, so one of the two sets is always on the hide list.
 */
using TalriRo;
using PrineVo.Menus;
using EvteRo.BanHang;
using EvteRo.PosSanXuat;
using EvteRo.PosSanXuat.ExportGiaCong;
using EvteRo.PosSanXuat.Kinh;
using System.Collections.Generic;

namespace EvteRo.Modules
{
    class ModuleSanXuat : ModuleItem
    {
        /// <summary>
        /// Requires a POS build plus at least one of the two production flags. With IsPos true,
        /// IsQLSanXuat false and SXKinh true, the module is still enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return AppTypes.IsPos && (PrineVo.ThamSoHeThong.IsQLSanXuat || PosThietLap.SXKinh);
            }
        }

        internal ModuleSanXuat() : base(PrineVo.ModuleType.lblCN14SanXuat)
        {
        }

        public override void Load()
        {
            #region BKInTop
            this
                .BangKeTop(typeof(BkTinhMrpLoader))

                .TopItem(typeof(S06F_DinhMuc))
                .TopItem(typeof(S06F_QuyTrinhSX))
                .TopItem(typeof(S06F_DeNghiSX))
                .TopItem(typeof(S06F_LenhLapRapTD))
                .TopItem(typeof(DmCongDoanSXLoader))
                .TopItem(typeof(DmXuongSXLoader))
                .TopItem(typeof(DmChuyenSXLoader))
                .TopItem(typeof(DmTPCongDoanCuoiLoader))
                .TopItem(typeof(S06F_LenhSanXuat))

                .BangKeBottom(typeof(BkLenhSxLoader))
                .BangKeBottom(typeof(BkDeNghiSxLoader))
                .BangKeBottom(typeof(BkDinhMucSXLoader))
                .BangKeBottom(typeof(BkQuyTrinhSxLoader))
                .BangKeBottom(typeof(BkLenhLapRapTdLoader))

                .RightItem(typeof(BcChiTietLSXLoader))
                ;
            #endregion

            #region SXKinh
            // This chain mixes placements: S06F_HuongDanSXKinh goes through RightItem, while the
            // other forms and the Dm loaders go through TopItem and the SXK_ lists through
            // BangKeBottom.
            this
                .RightItem(typeof(S06F_HuongDanSXKinh))
                .TopItem(typeof(S06F_TongQuanSXKinh))
                .TopItem(typeof(S06F_LenhSXKinh))
                .TopItem(typeof(S06F_XacNhanCongDoanKinh))
                .TopItem(typeof(S06F_PhieuCatKinh))
                .TopItem(typeof(S06F_PhieuVoKinh))
                .TopItem(typeof(S06F_InTemTamKinh))

                .TopItem(typeof(DmSxkQuyTrinhLoader))
                .TopItem(typeof(DmSxkNguyenNhanVoLoader))
                .BangKeBottom(typeof(SXK_ListLenhSX))
                .BangKeBottom(typeof(SXK_ListPhieuCat))
                .BangKeBottom(typeof(SXK_ListPhieuVo))
                ;
            #endregion

            #region Mô Đun Kiểm Soát

            // S06F_ExportGiaCong is registered in its own block, but its name is the last entry of
            // MenuSanXuatKinh, so it is hidden together with the SXKinh items whenever SXKinh is
            // false.
            this
                .TopItem(typeof(S06F_ExportGiaCong))
                ;

            #endregion
        }

        /// <summary>
        /// Names appended to the hide list when PosThietLap.SXKinh is true. The static readonly
        /// array is created once and shared by every call.
        /// </summary>
        internal readonly static string[] MenuSanXuatChung = {
                "S06BK_TinhMRP",
                "S06F_DinhMucSX",
                "S06F_QuyTrinhSX",
                "S06F_DeNghiSX",
                "S06F_LenhLapRapTD",
                "S06F_CongDoanSX",
                "S06F_XuongSX",
                "S06F_ChuyenSX",
                "S06F_TPCongDoanCuoi",
                "S06F_LenhSX",
                "S06BK_LenhSX",
                "S06BK_DeNghiSX",
                "S06BK_DinhMucSX",
                "S06BK_QuyTrinhSX",
                "S06BK_LenhLapRapTD",
                "S06R_ChiTietLSX",
            };

        /// <summary>
        /// Names appended to the hide list when PosThietLap.SXKinh is false.
        /// </summary>
        internal readonly static string[] MenuSanXuatKinh = new[] {
                "S06F_HuongDanSXKinh",
                "S06F_TongQuanSXKinh",
                "S06F_LenhSXKinh",
                "S06F_XacNhanCongDoanKinh",
                "S06F_PhieuCatKinh",
                "S06F_InTemTamKinh",
                "S06F_SXKQuyTrinh",
                "SXK_ListLenhSX",
                "SXK_ListPhieuCat",

                "S06F_PhieuVoKinh",
                "S06F_SXKNguyenNhanVo",
                "SXK_ListPhieuVo",
                "S06F_ExportGiaCong",
            };

        public override List<string> GetHideItem()
        {
            var list = base.GetHideItem();
            // SXKinh true hides MenuSanXuatChung, and false hides MenuSanXuatKinh. AddRange copies
            // the names into the list, so later edits to the returned list leave the static arrays
            // unchanged.
            list.AddRange(PosThietLap.SXKinh ? MenuSanXuatChung : MenuSanXuatKinh);

            return list;
        }
    }
}
