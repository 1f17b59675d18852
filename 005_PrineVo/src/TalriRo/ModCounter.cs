using System;
using PrineVo;
using WelteRex;

namespace TalriRo
{
    /// <summary>
    /// The program's document counters. Each property gives a fresh Counter over the sys_Counter
    /// row whose MaCongTo is the property name, with the voucher type code (LoaiCT) it numbers.
    /// The rows themselves are created by the 0500 counters script and edited in fCounter.
    /// </summary>
    public static class ModCounter
    {
        /// <summary>Phiếu nhập kho.</summary>
        public static Counter PhieuNhapKho => new Counter("PhieuNhapKho", "PNK");

        /// <summary>Phiếu xuất kho.</summary>
        public static Counter PhieuXuatKho => new Counter("PhieuXuatKho", "PXK");

        /// <summary>Phiếu chuyển kho.</summary>
        public static Counter PhieuChuyenKho => new Counter("PhieuChuyenKho", "PCK");

        /// <summary>Phiếu kiểm kê.</summary>
        public static Counter PhieuKiemKe => new Counter("PhieuKiemKe", "PKK");

        /// <summary>Đề nghị nhập kho.</summary>
        public static Counter DeNghiNK => new Counter("DeNghiNK", "DNNK");

        /// <summary>Đề nghị xuất kho.</summary>
        public static Counter DeNghiXK => new Counter("DeNghiXK", "DNXK");

        /// <summary>Chuyển kho chuyển mã.</summary>
        public static Counter ChuyenKhoChuyenMa => new Counter("ChuyenKhoChuyenMa", "CKCM");

        /// <summary>Gia công chuyển mã.</summary>
        public static Counter GiaCongChuyenMa => new Counter("GiaCongChuyenMa", "GCCM");

        /// <summary>Hóa đơn bán lẻ.</summary>
        public static Counter HDBanLe => new Counter("HDBanLe", "HDBLe");

        /// <summary>Hóa đơn dịch vụ.</summary>
        public static Counter HDDichVu => new Counter("HDDichVu", "HDDV");

        /// <summary>Hóa đơn sửa chữa.</summary>
        public static Counter HDSuaChua => new Counter("HDSuaChua", "HDSC");

        /// <summary>Đơn đặt hàng bán.</summary>
        public static Counter DDHBan => new Counter("DDHBan", "DHB");

        /// <summary>Phiếu trả hàng khách hàng.</summary>
        public static Counter TraHangKH => new Counter("TraHangKH", "KHTraHang");

        /// <summary>Phiếu báo giá.</summary>
        public static Counter PhieuBaoGia => new Counter("PhieuBaoGia", "PBG");

        /// <summary>Hóa đơn mua hàng.</summary>
        public static Counter HoaDonMuaHang => new Counter("HoaDonMuaHang", "HDMH");

        /// <summary>Đơn đặt hàng mua.</summary>
        public static Counter DonDatHangMua => new Counter("DonDatHangMua", "DHM");

        /// <summary>Yêu cầu mua hàng.</summary>
        public static Counter YeuCauMuaHang => new Counter("YeuCauMuaHang", "YCMH");

        /// <summary>Phiếu trả hàng nhà cung cấp.</summary>
        public static Counter PhieuTraHangMua => new Counter("PhieuTraHangMua", "TraHangNCC");

        /// <summary>Phiếu thu tiền.</summary>
        public static Counter PhieuThuTien => new Counter("PhieuThuTien", "PT");

        /// <summary>Phiếu chi tiền.</summary>
        public static Counter PhieuChiTien => new Counter("PhieuChiTien", "PC");

        /// <summary>Phiếu thu ngân hàng.</summary>
        public static Counter PhieuThuNganHang => new Counter("PhieuThuNganHang", "BC");

        /// <summary>Phiếu chi ngân hàng.</summary>
        public static Counter PhieuChiNganHang => new Counter("PhieuChiNganHang", "BN");

        /// <summary>Phiếu tạm ứng.</summary>
        public static Counter PhieuTamUng => new Counter("PhieuTamUng", "PTU");

        /// <summary>Chuyển ngân quỹ.</summary>
        public static Counter ChiNganQuy => new Counter("ChiNganQuy", "CNQ");

        /// <summary>Công nợ đầu kỳ.</summary>
        public static Counter CongNoDK => new Counter("CongNoDK", "CNDK");

        /// <summary>Bảng giá.</summary>
        public static Counter BangGia => new Counter("BangGia", "BG");

        /// <summary>Hàng hóa.</summary>
        public static Counter HangHoa => new Counter("HangHoa", "HH");

        /// <summary>Nhân viên.</summary>
        public static Counter NhanVien => new Counter("NhanVien", "NV");

        /// <summary>Đối tác.</summary>
        public static Counter DoiTac => new Counter("DoiTac", "KH");

        /// <summary>Thẻ VIP.</summary>
        public static Counter TheVip => new Counter("TheVip", "VIP");

        /// <summary>Khuyến mãi hóa đơn.</summary>
        public static Counter KMHoaDon => new Counter("KMHoaDon", "KMHD");

        /// <summary>Khuyến mãi mã hàng.</summary>
        public static Counter KMMaHang => new Counter("KMMaHang", "KMMH");

        /// <summary>Khuyến mãi tặng hàng.</summary>
        public static Counter KMTangHang => new Counter("KMTangHang", "KMTH");

        /// <summary>Hợp đồng.</summary>
        public static Counter HopDong => new Counter("HopDong", "HD");

        /// <summary>Nhập gia công.</summary>
        public static Counter NhapGiaCong => new Counter("NhapGiaCong", "NGC");

        /// <summary>Xuất gia công.</summary>
        public static Counter XuatGiaCong => new Counter("XuatGiaCong", "XGC");

        /// <summary>Lệnh gia công.</summary>
        public static Counter LenhGiaCong => new Counter("LenhGiaCong", "LGC");

        /// <summary>Phiếu quyết toán.</summary>
        public static Counter PhieuQuyetToan => new Counter("PhieuQuyetToan", "PQT");

        /// <summary>Phiếu sửa chữa.</summary>
        public static Counter PhieuSuaChua => new Counter("PhieuSuaChua", "PSC");

        /// <summary>Đơn hàng vận chuyển.</summary>
        public static Counter DonHangVC => new Counter("DonHangVC", "DHVC");

        /// <summary>Quyết toán vận chuyển.</summary>
        public static Counter QuyetToanVC => new Counter("QuyetToanVC", "QTVC");

        /// <summary>Lệnh điều xe.</summary>
        public static Counter LenhDieuXe => new Counter("LenhDieuXe", "LDX");

        /// <summary>Đề nghị sản xuất.</summary>
        public static Counter DNSX => new Counter("DNSX", "DNSX");

        /// <summary>Lệnh lắp ráp/tháo dỡ.</summary>
        public static Counter LRTD => new Counter("LRTD", "LLP");

        /// <summary>Quy trình sản xuất.</summary>
        public static Counter QTSX => new Counter("QTSX", "QTSX");

        /// <summary>Định mức sản xuất.</summary>
        public static Counter DMSX => new Counter("DMSX", "DMSX");

        /// <summary>Wholesale invoice (a method, as its callers write it).</summary>
        public static Counter HDBanSi() => new Counter("HDBanSi", "HDBH");

        /// <summary>
        /// Counter for a key chosen at run time, e.g. a voucher type picked in a combo; a null key
        /// gives an empty counter (no automatic number).
        /// </summary>
        public static Counter getcounter(object maCounter, object code)
        {
            return new Counter(maCounter.ToText(), code.ToText());
        }

        /// <summary>Next number of counter maCounter, without taking it.</summary>
        public static string GetID2(string maCounter, DbExecutor db = null)
        {
            return new Counter(maCounter, null).GetID2(db);
        }

        /// <summary>Advances counter maCounter by one.</summary>
        public static void IncreID2(string maCounter, DbExecutor db = null)
        {
            new Counter(maCounter, null).IncreID2(db);
        }

        /// <summary>Next daily number of counter maCounter for the given day, without taking it.</summary>
        public static string GetCounterNgay(string maCounter, DateTime ngay, DbExecutor db = null)
        {
            return new Counter(maCounter, null).GetCounterNgay(ngay, db);
        }
    }
}
