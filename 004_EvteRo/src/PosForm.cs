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
        /// Chooses the invoice form by type; any type other than HDDV or HDBH opens the retail
        /// form.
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
            // With auto mode on, a new invoice uses the auto form, and an existing one uses it
            // only if Field1 recorded that form.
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
            // A new payment always opens the other-payment form.
            if (string.IsNullOrEmpty(ID1))
            {
                return new Pos_ThuChi.S05F_PhieuChiTien_CTK(ID1, HinhThuc, copy);
            }

            // For an existing payment, the stored payment method replaces the HinhThuc argument,
            // and copy is ignored.
            var info = DbFuncs.GetHinhThucTT(ID1);
            var loaiCT = info.Item1;
            var hinhThucTT = info.Item2;
            if (CoreCols.Is("CCN", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuChiTien_CCN(ID1, hinhThucTT, false);
            }
            // CBT shares the goods-payment form with CTH.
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

            // Unlike payments, the caller's HinhThuc is passed through here and the stored method
            // is not used.
            var loaiCT = DbFuncs.GetHinhThucTT(ID1).Item1;
            if (CoreCols.Is("TCN", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuThuTien_TCN(ID1, HinhThuc, false);
            }
            // TBT shares the goods-receipt form with TTH.
            if (CoreCols.Is("TTH", loaiCT) || CoreCols.Is("TBT", loaiCT))
            {
                return new Pos_ThuChi.S05F_PhieuThuTien_TTH(ID1, HinhThuc, false);
            }
            return new Pos_ThuChi.S05F_PhieuThuTien_TTK(ID1, HinhThuc, false);
        }
    }
}
