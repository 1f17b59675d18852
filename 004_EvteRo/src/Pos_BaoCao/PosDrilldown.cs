/*
 * Opens the document form that matches a document type code, so a report row can drill down to the
 * record behind it. LoadChungTu compares LoaiCT against each type constant and, for most types,
 * also against the counter code of that document kind. On a match it builds the form for ID1 and
 * hands it to MainUI.ShowChungTu. Branches are tested top to bottom and the first match wins, so a
 * code accepted by two tests opens only the earlier form. The class has no fields, so nothing is
 * kept between calls.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_GiaCong;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_VanChuyen;
using C1.Win.C1FlexGrid;
using FastReport;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using EvteRo;
using static PrineVo.Views;
using static EvteRo.BanHang.S04F_HoaDonBanLe;


namespace EvteRo.Pos_BaoCao
{
    #region __ Hàm mở Chứng từ từ modBaoCao _____
    public static class PosDrilldown
    {
        /// <summary>
        /// Returns true once a form has been shown for a recognised type. An empty type shows a
        /// notice and returns false, and an unmatched type returns false without showing anything.
        /// ID1 is passed on unchecked, so an empty or unknown ID reaches the form constructor as
        /// is.
        /// </summary>
        public static bool LoadChungTu(string LoaiCT, string ID1)
        {
            // flag is never set to anything else, so every path that reaches its return yields
            // false.
            bool flag = false;

            // Nếu không tồn tại Loại Chứng Từ
            if (string.IsNullOrEmpty(LoaiCT))
            {
                Msg.Info("Không tìm thấy chứng từ vui lòng kiểm tra lại!", "");
                return flag;
            }
            else if (CoreCols.Is(VCTypes.HoaDonMua, LoaiCT) || CoreCols.Is(ModCounter.HoaDonMuaHang.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(S03F_HoaDonMuaHang.HDMH(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.DonHangMua, LoaiCT)|| CoreCols.Is(ModCounter.DonDatHangMua.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S03F_DonDatHangMua(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.DonHangBan, LoaiCT) || CoreCols.Is(ModCounter.DDHBan.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S04F_DonDatHangBan(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.HoaDonSi, LoaiCT) || CoreCols.Is(ModCounter.HDBanSi().MaCounter, LoaiCT))
            {
                // ModCounter.HDBanSi() is a call rather than a field read, so it runs each time
                // this test is reached.
                MainUI.ShowChungTu(PosForm.BanHang_HDBanSi(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.HoaDonLe, LoaiCT) || CoreCols.Is(ModCounter.HDBanLe.MaCounter, LoaiCT))
            {
                // Unlike the other forms, which get false, the retail invoice is opened with true.
                MainUI.ShowChungTu(new S04F_HoaDonBanLe(ID1, true), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuNhapKho, LoaiCT)|| CoreCols.Is(ModCounter.PhieuNhapKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(S01F_PhieuNhapKho.NhapKho(ID1,false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuXuatKho, LoaiCT) || CoreCols.Is(ModCounter.PhieuXuatKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S01F_PhieuXuatKho(ID1, null, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuChuyenKho, LoaiCT)|| CoreCols.Is(ModCounter.PhieuChuyenKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S01F_PhieuChuyenKho(ID1), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.KHTraHang, LoaiCT)|| CoreCols.Is(ModCounter.TraHangKH.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S04F_PhieuTraHangKH(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.TraHangNCC, LoaiCT)|| CoreCols.Is(ModCounter.PhieuTraHangMua.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S03F_PhieuTraHangNCC(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is("CCN", LoaiCT) || CoreCols.Is("CKH", LoaiCT) || CoreCols.Is("CTK", LoaiCT) || CoreCols.Is("CTH", LoaiCT) || CoreCols.Is("CBT", LoaiCT))
            {
                var arg1 = ID1;
                // Item2 of the lookup result is taken as the payment method and passed with the ID
                // to the voucher factory.
                var hinhThuc = DbFuncs.GetHinhThucTT(ID1).Item2;

                MainUI.ShowChungTu(PosForm.ThuChi_PhieuChi(arg1, hinhThuc, false), null);
            }
            else if (CoreCols.Is("TCN", LoaiCT) || CoreCols.Is("TKH", LoaiCT) || CoreCols.Is("TTK", LoaiCT) || CoreCols.Is("TTH", LoaiCT) || CoreCols.Is("TBT", LoaiCT) || CoreCols.Is(ModCounter.PhieuThuTien.MaCounter, LoaiCT))
            {
                var arg1 = ID1;
                // Receipts skip the payment-method lookup and pass an empty string instead.
                var hinhThuc = "";

                MainUI.ShowChungTu(PosForm.ThuChi_PhieuThu(arg1, hinhThuc, false), null);
            }
            else if (CoreCols.Is("PTU", LoaiCT))
            {
                // Advance slips match only this literal code, and like the vouchers above they end
                // at the final return.
                MainUI.ShowChungTu(new S05F_TamUng(ID1), null);
            }

            else if (CoreCols.Is(VCTypes.NhapGiaCong, LoaiCT))
            {
                MainUI.ShowChungTu(new S08F_PNKCongTrinh(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.XuatGiaCong, LoaiCT))
            {
                MainUI.ShowChungTu(new S08F_PXKTuLGC(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuQuyetToan, LoaiCT))
            {
                MainUI.ShowChungTu(new S08F_PhieuQuyetToan(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuQuyetToanLe, LoaiCT))
            {
                MainUI.ShowChungTu(new S08F_PhieuQuyetToanLe(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuHopDong, LoaiCT))
            {
                MainUI.ShowChungTu(new S09F_PhieuHopDong(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuBaoGia, LoaiCT))
            {
                MainUI.ShowChungTu(new S09F_PhieuBaoGia(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.LenhGiaCong, LoaiCT))
            {
                MainUI.ShowChungTu(new S08F_LenhGiaCong(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.QuyetToanVC, LoaiCT))
            {
                MainUI.ShowChungTu(new LG_QuyetToanVC(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.DonHangVC, LoaiCT)|| CoreCols.Is(ModCounter.DonHangVC.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new LG_DonHangVC(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.DeNghiSX, LoaiCT) || CoreCols.Is(ModCounter.DNSX.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S06F_DeNghiSX(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.YCMuaHang, LoaiCT)|| CoreCols.Is(ModCounter.YeuCauMuaHang.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S03F_YeuCauMuaHang(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.LenhLapRap, LoaiCT) || CoreCols.Is(VCTypes.LenhThaoDo, LoaiCT)|| CoreCols.Is(ModCounter.LRTD.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S06F_LenhLapRapTD(ID1, false), null);
                return true;
            }
            else if (CoreCols.Is(VCTypes.PhieuKiemKe, LoaiCT))
            {
                MainUI.ShowChungTu(new S01F_PhieuKiemKe(ID1, false), null);
                return true;
            }
            // Reached after a branch that does not return, or when no type matched; flag is still
            // false here.
            return flag;
        }
    }
    #endregion
}
