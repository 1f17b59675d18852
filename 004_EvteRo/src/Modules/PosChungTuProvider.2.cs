/*
 * Opens the stored document named by a document-type code and an ID, each in its own form. Show
 * compares LoaiCT against the VCTypes codes, the ModCounter MaCounter codes and a few literal
 * codes, in a fixed order. The first match builds that type's form for ID1 and passes it to
 * MainUI.ShowChungTu. Show returns false when ID1 or LoaiCT is empty or when no branch matches.
 * Most other matched branches return true straight after opening the form.
 */
using PrineVo;
using static PrineVo.Views;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using TalriRo;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_VanChuyen;
using EvteRo.BanHang;

namespace EvteRo.Modules
{
    public class PosChungTuProvider
    {
        /// <summary>
        /// LoaiCT picks the form and ID1 is the record handed to it. Branches are tested top to
        /// bottom and the first match wins, so a code accepted by two branches always opens the
        /// earlier one's form.
        /// </summary>
        public bool Show(string LoaiCT, string ID1)
        {
            bool ret = false;
            // A missing ID exits with false and no message, while a missing type still shows a
            // warning below.
            if (string.IsNullOrEmpty(ID1)) return ret;
            if (string.IsNullOrEmpty(LoaiCT))
            {
                Msg.Warning("Không tìm thấy chứng từ vui lòng kiểm tra lại!", null);
                return ret;
            }

            // Each branch accepts either the VCTypes code or the counter code for the same
            // document, so both spellings of a type open the same form.
            if (Is(VCTypes.HoaDonMua, LoaiCT) || Is(ModCounter.HoaDonMuaHang.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(S03F_HoaDonMuaHang.HDMH(ID1));
                return true;
            }
            if (Is(VCTypes.DonHangMua, LoaiCT) || Is(ModCounter.DonDatHangMua.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S03F_DonDatHangMua(ID1));
                return true;
            }
            if (Is(VCTypes.DonHangBan, LoaiCT) || Is(ModCounter.DDHBan.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S04F_DonDatHangBan(ID1));
                return true;
            }
            // HDBanSi is called as a method here, unlike the other counters, so it is evaluated on
            // each pass through this branch.
            if (Is(VCTypes.HoaDonSi, LoaiCT) || Is(ModCounter.HDBanSi().MaCounter, LoaiCT))
            {
                // LoaiCT is passed on to the wholesale-invoice form as well as the ID.
                MainUI.ShowChungTu(PosForm.BanHang_HDBanSi(ID1, false, LoaiCT));
                return true;
            }
            if (Is(VCTypes.HoaDonLe, LoaiCT) || Is(ModCounter.HDBanLe.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S04F_HoaDonBanLe(ID1, true));
                return true;
            }
            if (Is(VCTypes.PhieuNhapKho, LoaiCT) || Is(ModCounter.PhieuNhapKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(S01F_PhieuNhapKho.NhapKho(ID1));
                return true;
            }
            if (Is(VCTypes.PhieuXuatKho, LoaiCT) || Is(ModCounter.PhieuXuatKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S01F_PhieuXuatKho(ID1));
                return true;
            }
            if (Is(VCTypes.PhieuChuyenKho, LoaiCT) || Is(ModCounter.PhieuChuyenKho.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S01F_PhieuChuyenKho(ID1));
                return true;
            }
            if (Is(VCTypes.KHTraHang, LoaiCT) || Is(ModCounter.TraHangKH.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S04F_PhieuTraHangKH(ID1, false));
                return true;
            }
            if (Is(VCTypes.TraHangNCC, LoaiCT) || Is(ModCounter.PhieuTraHangMua.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(new S03F_PhieuTraHangNCC(ID1, false));
                return true;
            }

            // Payment-voucher codes. The form also needs the second item returned by
            // DbFuncs.GetHinhThucTT for the same ID1, which is a database lookup made before the
            // form opens.
            if (Is("CCN", LoaiCT) || Is("CKH", LoaiCT) || Is("CTK", LoaiCT) || Is("CTH", LoaiCT) || Is("CBT", LoaiCT))
            {
                MainUI.ShowChungTu(PosForm.ThuChi_PhieuChi(ID1, DbFuncs.GetHinhThucTT(ID1).Item2));
            }
            else if (Is("TCN", LoaiCT) || Is("TKH", LoaiCT) || Is("TTK", LoaiCT) || Is("TTH", LoaiCT) || Is("TBT", LoaiCT) || Is(ModCounter.PhieuThuTien.MaCounter, LoaiCT))
            {
                MainUI.ShowChungTu(PosForm.ThuChi_PhieuThu(ID1));
            }
            else if (Is("PTU", LoaiCT))
            {
                MainUI.ShowChungTu(new S05F_TamUng(ID1));
            }
            else
            {
                // The transport, production-request, purchase-request and assembly documents are
                // tested only after every cash code has failed to match.
                if (Is(VCTypes.QuyetToanVC, LoaiCT))
                {
                    MainUI.ShowChungTu(new LG_QuyetToanVC(ID1));
                    return true;
                }
                if (Is(VCTypes.DonHangVC, LoaiCT) || Is(ModCounter.DonHangVC.MaCounter, LoaiCT))
                {
                    MainUI.ShowChungTu(new LG_DonHangVC(ID1));
                    return true;
                }
                if (Is(VCTypes.DeNghiSX, LoaiCT) || Is(ModCounter.DNSX.MaCounter, LoaiCT))
                {
                    MainUI.ShowChungTu(new S06F_DeNghiSX(ID1));
                    return true;
                }
                if (Is(VCTypes.YCMuaHang, LoaiCT) || Is(ModCounter.YeuCauMuaHang.MaCounter, LoaiCT))
                {
                    MainUI.ShowChungTu(new S03F_YeuCauMuaHang(ID1));
                    return true;
                }
                // Assembly and disassembly orders share one form, so either VCTypes code, or the
                // shared LRTD counter, opens S06F_LenhLapRapTD.
                if (Is(VCTypes.LenhLapRap, LoaiCT) || Is(VCTypes.LenhThaoDo, LoaiCT) || Is(ModCounter.LRTD.MaCounter, LoaiCT))
                {
                    MainUI.ShowChungTu(new S06F_LenhLapRapTD(ID1));
                    return true;
                }
            }

            // ret is never reassigned, so reaching this line returns false.
            return ret;
        }
    }
}
