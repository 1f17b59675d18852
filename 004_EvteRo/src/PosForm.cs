/*
 * Maps a voucher kind and an optional id to the WinForms form that edits it, so list screens open
 * vouchers through one place. Most methods construct one form type directly. The sales invoice
 * methods choose a form from the loai argument or a setting, and the payment and receipt methods
 * from the type stored for an existing voucher. An empty ID1 is the default everywhere and, in the
 * payment and receipt methods, skips the database lookup. Methods taking a DataTable hand it to
 * the form they create.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;

namespace EvteRo
{
    public static class PosForm
    {
        /// <summary>
        /// HDDV is tested before HDBH. Any loai matching neither, HDBLe or an empty string
        /// included, opens the retail form, and the default HDBH opens the wholesale form.
        /// </summary>
        public static Form BanHang_HDBanSi(string ID1 = "", bool copy = false, string loai = "HDBH")
        {
            if (CoreCols.Is(VCTypes.HDDichVu, loai))
            {
                return new BanHang.S04F_HoaDonDichVu(ID1, copy);
            }
            if (CoreCols.Is(VCTypes.HoaDonSi, loai))
            {
                return new BanHang.S04F_HoaDonBanSi(ID1, copy);
            }
            return new BanHang.S04F_HoaDonBanLe(ID1, copy);
        }

        public static Form BanHang_HDBanLe(string ID1 = "", bool copy = false)
        {
            // With the auto setting off, every call opens the retail form. With it on, a new
            // invoice always opens the auto form, while an existing one does so only when its
            // header's Field1 holds that form's name; any other value, null included, gives the
            // retail form.
            if (PosThietLap.HoaDonBanHangAuto)
            {
                if (string.IsNullOrEmpty(ID1))
                {
                    return new PosAll.AutoFill.S04F_HoaDonBanSiAuto(ID1, copy);
                }

                var formName = Db.QueryScalar<string>("select Field1 from S04T_HOADONBAN_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                if ("S04F_HoaDonBanSiAuto".Equals(formName))
                {
                    return new PosAll.AutoFill.S04F_HoaDonBanSiAuto(ID1, copy);
                }
            }
            return new BanHang.S04F_HoaDonBanLe(ID1, copy);
        }

        public static Form ThuChi_PhieuChi(string ID1 = "", string HinhThuc = "", bool copy = false)
        {
            // A new payment skips the lookup and opens the CTK form with the caller's HinhThuc and
            // copy flag.
            if (string.IsNullOrEmpty(ID1))
            {
                return new Pos_ThuChi.S05F_PhieuChiTien_CTK(ID1, HinhThuc, copy);
            }

            // For an existing voucher, Item1 is its LoaiCT and Item2 its stored payment form. CTH
            // and CBT share one form, PTU opens the advance form with the id alone, and every
            // other branch passes the stored payment form with copy false.
            var info = DbFuncs.GetHinhThucTT(ID1);
            var loaiCT = info.Item1;
            var hinhThucTT = info.Item2;
            if (CoreCols.Is("CCN", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuChiTien_CCN(ID1, hinhThucTT, false);
            }
            if (CoreCols.Is("CTH", loaiCT) || CoreCols.Is("CBT", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuChiTien_CTH(ID1, hinhThucTT, false);
            }
            if (CoreCols.Is("PTU", loaiCT))
            {
                return new Pos_ThuChi.S05F_TamUng(ID1);
            }
            return new Pos_ThuChi.S05F_PhieuChiTien_CTK(ID1, hinhThucTT, false);
        }

        public static Form ThuChi_PhieuThu(string ID1 = "", string HinhThuc = "", bool copy = false)
        {
            if (string.IsNullOrEmpty(ID1))
            {
                return new Pos_ThuChi.S05F_PhieuThuTien_TTK(ID1, HinhThuc, copy);
            }

            // Only the voucher type is read here, so the chosen form receives the caller's
            // HinhThuc and copy is always false. TTH and TBT share one form, and any other type,
            // an unknown one included, opens the TTK form.
            var loaiCT = DbFuncs.GetHinhThucTT(ID1).Item1;
            if (CoreCols.Is("TCN", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuThuTien_TCN(ID1, HinhThuc, false);
            }
            if (CoreCols.Is("TTH", loaiCT) || CoreCols.Is("TBT", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuThuTien_TTH(ID1, HinhThuc, false);
            }
            return new Pos_ThuChi.S05F_PhieuThuTien_TTK(ID1, HinhThuc, false);
        }

        public static Form BanHang_DonHang(string ID1 = "", bool copy = false)
        {
            return new BanHang.S04F_DonDatHangBan(ID1, copy);
        }

        public static Form BanHang_HDDichVu(string ID1 = "", bool copy = false)
        {
            return new BanHang.S04F_HoaDonDichVu(ID1, copy);
        }

        public static Form BanHang_HDSuaChua(string ID1 = "", bool isCopy = false)
        {
            return new BanHang.S04F_HoaDonSuaChua(ID1, isCopy);
        }

        public static Form BanHang_TraHangKH(string ID1 = "", bool copy = false)
        {
            return new BanHang.S04F_PhieuTraHangKH(ID1, copy);
        }

        public static Form MuaHang_DonHang(string ID1 = "", bool copy = false)
        {
            return new Pos_MuaHang.S03F_DonDatHangMua(ID1, copy);
        }

        /// <summary>
        /// HDGC opens the purchase invoice typed for outsourcing; any other type is a plain
        /// purchase invoice (HDMH).
        /// </summary>
        public static Form MuaHang_HDMua(string ID1 = "", bool copy = false, string loai = "HDMH")
        {
            if (CoreCols.Is("HDGC", loai))
            {
                return Pos_MuaHang.S03F_HoaDonMuaHang.HDGC(ID1, copy);
            }
            return Pos_MuaHang.S03F_HoaDonMuaHang.HDMH(ID1, copy);
        }

        public static Form MuaHang_TraHangNCC(string ID1 = "", bool copy = false)
        {
            return new Pos_MuaHang.S03F_PhieuTraHangNCC(ID1, copy);
        }

        /// <summary>
        /// The request form sets its own type (YCMH) when it saves, so loai only names the
        /// kind the caller lists.
        /// </summary>
        public static Form MuaHang_YCMuaHang(string ID1 = "", bool copy = false, string loai = "YCMH")
        {
            return new Pos_MuaHang.S03F_YeuCauMuaHang(ID1, copy);
        }

        public static Form Kho_ChuyenKho(string ID1 = "", bool copy = false)
        {
            return new Pos_Kho.S01F_PhieuChuyenKho(ID1, copy);
        }

        /// <summary>
        /// A table given here fills the new request once the form has loaded, like
        /// PosKho.Create_DNNK.
        /// </summary>
        public static Form Kho_DeNghiNK(string ID1 = "", DataTable dt = null, bool copy = false)
        {
            var frm = new Pos_Kho.S01F_PhieuDeNghiNK(ID1, copy);
            if (dt != null)
            {
                frm.OnLoadPNK = f => f.FromReftVoucher(dt);
            }
            return frm;
        }

        public static Form Kho_DeNghiXK(string ID1 = "", DataTable dt = null, bool copy = false)
        {
            var frm = new Pos_Kho.S01F_PhieuDeNghiXK(ID1, copy);
            if (dt != null)
            {
                // Only a non-null table installs the OnLoadPXK callback; without one no callback
                // is set.
                frm.OnLoadPXK = f => f.FromReftVoucher(dt);
            }
            return frm;
        }

        public static Form Kho_NhapKho(string ID1 = "", DataTable dt = null, string loaiCT = "PNK", bool isCopy = false)
        {
            // A table selects the constructor that takes dt and loaiCT, which has no copy flag, so
            // isCopy is used only when dt is null.
            if (dt != null)
            {
                return new Pos_Kho.S01F_PhieuNhapKho(ID1, dt, loaiCT);
            }
            return new Pos_Kho.S01F_PhieuNhapKho(ID1, loaiCT, isCopy);
        }

        public static Form Kho_XuatKho(string ID1 = "", DataTable dt = null, bool isCopy = false)
        {
            // Unlike Kho_NhapKho, dt goes to the single constructor even when it is null.
            return new Pos_Kho.S01F_PhieuXuatKho(ID1, dt, isCopy);
        }

        public static Form SanXuat_DeNghiSX(string ID1 = "", bool copy = false)
        {
            return new BanHang.S06F_DeNghiSX(ID1, copy);
        }

        public static Form SanXuat_DinhMucSX(string ID1 = "", bool copy = false)
        {
            return new BanHang.S06F_DinhMuc(ID1, copy);
        }

        public static Form SanXuat_LenhRapLapTD(string ID1 = "", bool copy = false)
        {
            return new BanHang.S06F_LenhLapRapTD(ID1, copy);
        }

        public static Form SanXuat_LenhSX(string ID1 = "", bool copy = false)
        {
            return new BanHang.S06F_LenhSanXuat(ID1, copy);
        }

        public static Form SanXuat_QuyTrinhSX(string ID1 = "", bool copy = false)
        {
            return new BanHang.S06F_QuyTrinhSX(ID1, copy);
        }

        // The transport lists' Copy event passes the id alone, so copy defaults to true here;
        // New/Edit pass false.
        public static Form LG_DonHangVC(string ID1 = "", bool copy = true)
        {
            return new Pos_VanChuyen.LG_DonHangVC(ID1, copy);
        }

        /// <summary>
        /// Copy defaults to true here as well, so opening an existing voucher for editing needs an
        /// explicit false.
        /// </summary>
        public static Form LG_LenhDieuXe(string ID1 = "", bool copy = true)
        {
            return new Pos_VanChuyen.LG_LenhDieuXe(ID1, copy);
        }

        public static Form LG_QuyetToanVC(string ID1 = "", bool copy = true)
        {
            return new Pos_VanChuyen.LG_QuyetToanVC(ID1, copy);
        }

        /// <summary>
        /// Unlike the three transport forms above, copy defaults to false here.
        /// </summary>
        public static Form LG_PhieuSuaChua(string ID1 = "", bool copy = false)
        {
            return new Pos_VanChuyen.LG_PhieuSuaChua(ID1, copy);
        }
    }
}
