using TalriRo;
using PrineVo;
using System.Data;

namespace EvteRo
{
    /// <summary>
    /// Central read-only view of system settings. Each property reads its setting again on every
    /// access, and the second argument to GetBool is the value used when the setting is absent.
    /// Several property names differ from their setting keys: IsQLLotDate reads "LotDate" and
    /// IsQLColorItem reads "ColorItem". Always look up a switch by its key string, not by the
    /// property name.
    /// </summary>
    public class PosThietLap
    {
        /// <summary>
        /// Xử dụng api vietqr
        /// </summary>
        public static bool CallApiVietQR { get { return ThamSoHeThong.GetBool("CallApiVietQR", false); } }

        /// <summary>
        /// Cho sửa tiền hàng khi tính theo ST
        /// </summary>
        public static bool EditTienHang { get { return ThamSoHeThong.GetBool("EditTienHang", false); } }
        /// <summary>
        /// Quản lý công nợ theo đơn hàng bán
        /// </summary>
        public static bool QLCongNoTheoDHB { get { return ThamSoHeThong.GetBool("QLCongNoTheoDHB", false); } }
        /// <summary>
        /// Cho sửa tiền chiết khấu đơn hàng khi tính theo ST
        /// </summary>
        public static bool EditTienCK2 { get { return ThamSoHeThong.GetBool("EditTienCK2", false); } }
        /// <summary>
        /// Áp dụng quản lý lot date
        /// </summary>
        public static bool IsQLLotDate { get { return ThamSoHeThong.GetBool("LotDate", false); } }
        /// <summary>
        /// Sử dụng quản lý số Serial
        /// </summary>
        public static bool QLSerial { get { return ThamSoHeThong.GetBool("QLSerial", false); } }

        /// <summary>
        /// Sử dụng quản lý số dự án
        /// </summary>
        public static bool IsQLDuAn { get { return ThamSoHeThong.GetBool("QLDuAn", false); } }
        /// <summary>
        /// Sử dụng quản lý hợp đồng
        /// </summary>
        public static bool QLHopDong { get { return ThamSoHeThong.GetBool("QLHopDong", false); } }
        /// <summary>
        /// Sử dụng quản lý màu mã hàng
        /// </summary>
        public static bool IsQLColorItem { get { return ThamSoHeThong.GetBool("ColorItem", false); } }

        /// <summary>
        /// Tách lot theo chứng từ
        /// </summary>
        public static bool TachLotTheoChungTu { get { return ThamSoHeThong.GetBool("TachLotTheoChungTu", false); } }

        /// <summary>
        /// Sử dụng quản lý màu số mã hàng
        /// </summary>
        public static bool IsQLSizeItem { get { return ThamSoHeThong.GetBool("SizeItem", false); } }
        /// <summary>
        /// Sử dụng quản lý mã hàng theo Catch Weight
        /// </summary>
        public static bool IsQLCatchWeight { get { return ThamSoHeThong.GetBool("CatchWeightItem", false); } }
        /// <summary>
        /// Sử dụng quản lý m2 trên mã hàng
        /// </summary>
        public static bool IsQLM2 { get { return ThamSoHeThong.GetBool("QuanLyM2", false); } }

        /// <summary>
        /// SỬ DỤNG nhiều công thức trên mã hàng
        /// </summary>
        public static bool IsQLMultilCongThuc { get { return ThamSoHeThong.GetBool("MultilCongThuc", false); } }

        /// <summary>
        /// Quản lý sản xuất
        /// </summary>
        public static bool IsQLSanXuat { get { return ThamSoHeThong.GetBool("QuanLySanXuat", false); } }
        /// <summary>
        /// Quản lý đơn hàng bán
        /// </summary>
        public static bool IsQLDonHang { get { return ThamSoHeThong.GetBool("QLDonHang", true); } }

        /// <summary>
        /// Cho phép quản lý hóa đơn điện tử
        /// </summary>
        public static bool IsQLHDDT { get { return ThamSoHeThong.GetBool("IsQLHDDT", false); } }
        /// <summary>
        /// Áp dụng giá bán chưa VAT
        /// </summary>
        public static bool AR_GiaBanSauVAT { get { return ThamSoHeThong.GetBool("AR_GiaBanSauVAT", false); } }
        /// <summary>
        /// Quản lý chứng từ trả hàng
        /// </summary>
        public static bool IsQLTrahang { get { return ThamSoHeThong.GetBool("QLTraHang", true); } }

        /// <summary>
        /// Quản lý cầm đồ
        /// </summary>
        public static bool IsQLCamDo { get { return ThamSoHeThong.GetBool("QLCamDo", false); } }

        /// <summary>
        /// Sử dụng quản lý đầu xe POS trên phần mềm Pos
        /// </summary>
        public static bool IsQLDauXePos { get { return ThamSoHeThong.GetBool("QLDauXePos", false); } }

        /// <summary>
        /// Có sử dụng kiểm tra nợ 
        /// </summary>
        public static bool QLTuoiNo { get { return ThamSoHeThong.GetBool("QLTuoiNo", false); } }
        /// <summary>
        /// Sử dụng quản lý vỏ bia
        /// </summary>
        public static bool IsQLVoBia { get { return ThamSoHeThong.GetBool("QLVoBia", false); } }
        /// <summary>
        /// Cho phép quản lý theo tỷ giá riêng biệt
        /// </summary>
        public static bool PTChuyenDoiDTCongNo { get { return ThamSoHeThong.GetBool("PTChuyenDoiDTCongNo", false); } }

        /// <summary>
        /// Cho phép quản lý theo đa tiền tệ
        /// </summary>
        public static bool QLDaTienTe { get { return ThamSoHeThong.GetBool("QLDaTienTe", false); } }

        /// <summary>
        /// Có cho phép kiểm tra khi phát sinh các giao dịch đang kiểm tra cảnh báo
        /// </summary>
        public static bool IsCanhBao { get { return CanhBaoXuatDuoiMin || CanhBaoXuatVuotDonHang || LotDateCanhBaoXuatVuotSLLot || LotDateCanhBaoXuatHetHanDung || CanhBaoDonHangVuotSoLuongKhaDung || CanhBaoTonTheoDVTCoBan || CanhBaoTonTheoDVTCW; } }
        /// <summary>
        /// Cảnh báo số lượng xuất hàng dưới tồn min của mã kho
        /// </summary>
        public static bool CanhBaoXuatDuoiMin { get { return ThamSoHeThong.GetBool("CanhBaoXuatDuoiMin", false); } }

        /// <summary>
        /// Approval is decided per document type by ThamSoHeThong and is not read from a key in
        /// this class.
        /// </summary>
        public static bool DuyetCT(string LoaiCT) {
            return ThamSoHeThong.DuyetCT(LoaiCT);
        }
        /// <summary>
        /// Cảnh báo số lượng xuất hàng theo đơn vị tính bơm có vượt qua tồn của mã kho
        /// </summary>
        public static bool CanhBaoTonTheoDVTCW { get { return ThamSoHeThong.GetBool("CanhBaoTonTheoDVTCW", false); } }
        /// <summary>
        /// Cảnh báo số lượng xuất hàng theo đơn vị tính cơ bản có vượt qua tồn của mã kho
        /// </summary>
        public static bool CanhBaoTonTheoDVTCoBan { get { return ThamSoHeThong.GetBool("CanhBaoTonTheoDVTCoBan", false); } }

        /// <summary>
        /// Cảnh báo xuất hàng vượt trên đơn hàng bán
        /// </summary>
        public static bool CanhBaoXuatVuotDonHang { get { return ThamSoHeThong.GetBool("CanhBaoXuatVuotDonHang", false); } }
        /// <summary>
        /// Cảnh báo xuất hàng có số lượng sẵn sàng của đơn hàng bán vượt quá số lượng khả dụng trong kho (tồn + lượng sẽ nhập - lượng sẽ xuất)
        /// </summary>
        public static bool CanhBaoDonHangVuotSoLuongKhaDung { get { return ThamSoHeThong.GetBool("CanhBaoDonHangVuotSoLuongKhaDung", false); } }
        /// <summary>
        /// Cảnh báo xuất có số lượng vượt hơn số lượng của lô đang bán
        /// </summary>
        public static bool LotDateCanhBaoXuatVuotSLLot { get { return ThamSoHeThong.GetBool("LotDateCanhBaoXuatVuotSLLot", false); } }

        /// <summary>
        /// Cảnh báo xuất có số Lot hết hạn dùng
        /// </summary>
        public static bool LotDateCanhBaoXuatHetHanDung { get { return ThamSoHeThong.GetBool("LotDateCanhBaoXuatHetHanDung", false); } }

        /// <summary>
        /// Có hiển thị yes no trên frm cảnh báo
        /// </summary>
        public static bool HienThiYesNoTrenFrmCanhBao { get { return ThamSoHeThong.GetBool("HienThiYesNoTrenFrmCanhBao", true); } }

        /// <summary>
        /// CÓ sử dụng Mã phụ
        /// </summary>
        public static bool VisibleMaPhu { get { return ThamSoHeThong.VisibleMaPhu; } }

        /// <summary>
        /// Có sử dụng tự tính CK trên phiếu theo giá bán
        /// </summary>
        public static bool IsTuTinhCKTheoGiaBan { get { return ThamSoHeThong.GetBool("TuTinhCKTheoGiaBan", false); } }

        /// <summary>
        /// Có xóa Hard tồn tất câc tồn khi xóa xác nhận
        /// </summary>
        public static bool IsHangHoaHardDel { get { return ThamSoHeThong.GetBool("HangHoaHardDel", false); } }

        /// <summary>
        /// Cho phép hiển thị mã kho trên Grid ở hàng hóa cách
        /// </summary>
        public static bool IsHienMaKhoInGrid { get { return ThamSoHeThong.GetBool("IsHienMaKhoInGrid", false); } }

        /// <summary>
        /// Có ẩn giá vốn ở phiếu nhập, xuất kho chỉ dành cho người dùng được phép xem hay không?
        /// </summary>
        public static bool IsAnGiaVon { get { return ThamSoHeThong.GetBool("AnGiaVon", true); } }

        /// <summary>
        /// Cho phép sử dụng HDS sử dụng form có editNo
        /// </summary>
        public static bool LoadNoEditHDS { get { return ThamSoHeThong.GetBool("LoadNoEditHDS", true); } }

        /// <summary>
        /// Có áp dụng nhiều máy hay không?
        /// </summary>
        public static bool SuDungNhieuMay { get { return ThamSoHeThong.SuDungNhieuMay; } }

        /// <summary>
        /// Kiểm tra chứng từ trùng
        /// </summary>
        public static bool KiemTraChungTuTrung { get { return ThamSoHeThong.GetBool("KiemTraChungTuTrung", false); } }

        /// <summary>
        /// Có quản lý công nợ hay không
        /// </summary>
        public static bool CongNoHDS { get { return ThamSoHeThong.GetBool("CongNoHDS", true); } }

        /// <summary>
        /// Có hiển thị công nợ trên biên lai
        /// </summary>
        public static bool BKHDS_HienThiCongNo { get { return ThamSoHeThong.GetBool("BKHDS_HienThiCongNo", false); } }

        /// <summary>
        /// Có hiển thị Barcode trên phiếu hóa đơn bán (Điện thoại)
        /// </summary>
        public static bool HDS_HienThiBarcode { get { return ThamSoHeThong.GetBool("HDS_HienThiBarcode", false); } }

        /// <summary>
        /// Có hiển thị barcode trên inphieu nhap xuat kho
        /// </summary>
        public static bool Kho_HienThiBarcode { get { return ThamSoHeThong.GetBool("Kho_HienThiBarcode", false); } }

        /// <summary>
        /// Có tự động in hóa đơn khi lưu
        /// </summary>
        public static bool BanLeInHoaDonKhiLuu { get { return ThamSoHeThong.GetBool("BanLeInHoaDonKhiLuu", true); } }
        /// <summary>
        /// Có xem trước khi in
        /// </summary>
        public static bool BanLePrintPreview { get { return ThamSoHeThong.GetBool("BanLePrintPreview", false); } }

        /// <summary>
        /// CHỌN NHIỀU CÙNG MÃ HÀNG TRÊN HÓA ĐƠN BÁN LẺ
        /// </summary>
        public static bool ChonNhieuDonHangBan { get { return ThamSoHeThong.GetBool("ChonNhieuDonHangBan", false); } }

        /// <summary>
        /// Companion to ChonNhieuDonHangBan with its own key. Both default to false and are read
        /// independently.
        /// </summary>
        public static bool ChonNhieuDonHangBanItem { get { return ThamSoHeThong.GetBool("ChonNhieuDonHangBanItem", false); } }

        /// <summary>
        /// CHỌN nhiều mã hàng cùng lúc
        /// </summary>
        public static bool ChonNhieuMaHang { get { return ThamSoHeThong.GetBool("ChonNhieuMaHang", true); } }
        /// <summary>
        /// Cho sửa thời gian tạo phiếu
        /// </summary>
        public static bool AR_EditTimeLapPhieu_HDS { get { return ThamSoHeThong.GetBool("AR_EditTimeLapPhieu_HDS", false); } }

        /// <summary>
        /// có ẩn tiền cọc ở hóa đơn bán lẻ hay không
        /// </summary>
        public static bool HDSiHideTienCoc { get { return ThamSoHeThong.GetBool("HDSiHideTienCoc", false); } }

        /// <summary>
        /// Tự Tính cọc max theo đơn hàng bán
        /// </summary>
        public static bool DHBMaxTienCoc { get { return ThamSoHeThong.GetBool("DHBMaxTienCoc", true); } }
        /// <summary>
        /// Cho sửa chứng từ khi phát sinh đơn hàng bán
        /// </summary>
        public static bool DHBChoSuaKhiPhatSinhCT { get { return ThamSoHeThong.GetBool("DHBChoSuaKhiPhatSinhCT", false); } }

        /// <summary>
        /// Cho Sửa đả tạo hóa đơn mua Dhm
        /// </summary>
        public static bool ChoSuaDHMDaLapHDM { get { return ThamSoHeThong.GetBool("ChoSuaDHMDaLapHDM", false); } }
        /// <summary>
        /// Cho phép phân bổ chi phí trả trước
        /// </summary>
        public static bool PhanBoChiPhiTraTruoc { get { return ThamSoHeThong.GetBool("PhanBoChiPhiTraTruoc", false); } }
        /// <summary>
        /// Quản lý nhập xuất theo đơn vị tính
        /// </summary>
        public static bool DMQuanLyMultiDVT { get { return ThamSoHeThong.GetBool("DMQuanLyMultiDVT", true); } }
        /// <summary>
        /// Bán lúc tồn kho sẵn sàng
        /// </summary>
        public static bool TonKhoSanSang { get { return ThamSoHeThong.GetBool("TonKhoSanSang", true); } }

        /// <summary>
        /// UE view the KHO Balance when selecting the item and warehouse on the PHS Form
        /// </summary>
        public static bool ViewTonKhoHDS { get { return ThamSoHeThong.GetBool("ViewTonKhoHDS", false); } }

        /// <summary>
        /// Áp dụng quản lý nhiều giá
        /// </summary>
        public static bool QuanLyNhieuGia { get { return ThamSoHeThong.GetBool("QuanLyNhieuGia", false); } }

        /// <summary>
        /// NHập số lượng quy ra số lượng cơ bản
        /// </summary>
        public static bool NhapSLQuyRaSLCW { get { return ThamSoHeThong.GetBool("NhapSLQuyRaSLCW", false); } }
        /// <summary>
        /// Defaults to true, so this behaviour stays on unless the setting exists and is false.
        /// </summary>
        public static bool QuetLotBindingHH { get { return ThamSoHeThong.GetBool("QuetLotBindingHH", true); } }
        /// <summary>
        /// Cho phép chỉ sử dụng 1 loại barcode quản lý trên hệ thống
        /// </summary>
        public static bool cboBarcode { get { return ThamSoHeThong.GetBool("cboBarcode", true); } }
        /// <summary>
        /// Quản lý theo mã bộ
        /// </summary>
        public static bool DMQuanLyMaBo { get { return ThamSoHeThong.GetBool("DMQuanLyMaBo", true); } }

        /// <summary>
        /// Quản lý kho theo Pallet
        /// </summary>
        public static bool QLKhoTheoPallet { get { return ThamSoHeThong.GetBool("QLKhoTheoPallet", false); } }

        /// <summary>
        /// Quản lý kho theo quy cách
        /// </summary>
        public static bool QLKhoTheoQuyCach { get { return ThamSoHeThong.GetBool("QLKhoTheoQuyCach", false); } }

        /// <summary>
        /// Cho phép in Barcode
        /// </summary>
        public static bool DMInBarCode { get { return ThamSoHeThong.GetBool("DMInBarCode", true); } }
        /// <summary>
        /// USED FOR SALES
        /// </summary>
        public static bool PTNguoiNopCombobox { get { return ThamSoHeThong.GetBool("PTNguoiNopCombobox", false); } }
        /// <summary>
        /// Tính thuế trước khi tính chiết khấu các khoản giảm trừ
        /// </summary>
        public static bool VATTruocCK { get { return ThamSoHeThong.GetBool("VATTruocCK", false); } }

        /// <summary>
        /// Từng nhánh button hủy cấn trừ theo SystemPolicies
        /// </summary>
        public static bool PTHuyCanTru { get { return ThamSoHeThong.GetBool("PTHuyCanTru", false); } }

        /// <summary>
        /// Dùng UI Metro cho form chứng từ bán hàng
        /// </summary>
        public static bool UIChungTuMetro { get { return ThamSoHeThong.GetBool("UIChungTuMetro", false); } }

        /// <summary>
        /// Defaults to false when the setting is absent.
        /// </summary>
        public static bool BHBaoCaoHoaHongNVKD { get { return ThamSoHeThong.GetBool("BHBaoCaoHoaHongNVKD", false); } }

        /// <summary>
        /// Tích hợp sàn thương mại điện tử trên phần Logis
        /// </summary>
        public static bool TichHopSanTMDT { get { return ThamSoHeThong.GetBool("TichHopSanTMDT", false); } }
        /// <summary>
        /// Retail management defaults to on when the setting is absent.
        /// </summary>
        public static bool QuanLyBanLe { get { return ThamSoHeThong.GetBool("QuanLyBanLe", true); } }

        /// <summary>
        /// Repair management defaults to off, unlike the VIP card switch below it.
        /// </summary>
        public static bool QuanLySuaChua { get { return ThamSoHeThong.GetBool("QuanLySuaChua", false); } }
        /// <summary>
        /// VIP card management defaults to on when the setting is absent.
        /// </summary>
        public static bool QuanLyTheVip { get { return ThamSoHeThong.GetBool("QuanLyTheVip", true); } }

        /// <summary>
        /// Deleting a sales invoice also takes back the loyalty points it earned the card (off when
        /// the setting is absent); the points it spent are always refunded.
        /// </summary>
        public static bool XoaHDGoDiemTichLuy { get { return ThamSoHeThong.GetBool("XoaHDGoDiemTichLuy", false); } }

        /// <summary>
        /// Cho phép sử dụng quản lý gia công (dịch vụ)
        /// </summary>
        public static bool QuanLyNhanGiaCong { get { return ThamSoHeThong.GetBool("QuanLyNhanGiaCong", false); } }

        /// <summary>
        /// Cho phép sử dụng quản lý CTKM ở phía trong phần mềm
        /// </summary>
        public static bool QuanLyCTKM { get { return ThamSoHeThong.GetBool("QuanLyCTKM", true); } }

        /// <summary>
        /// CRM defaults to off when the setting is absent.
        /// </summary>
        public static bool QuanLyCRM { get { return ThamSoHeThong.GetBool("QuanLyCRM", false); } }

        /// <summary>
        /// Có nhãn hàng cho kho không liên quan trên phiếu nhập kho gia công
        /// </summary>
        public static string GC_KHONL { get { return ThamSoHeThong.GetString("GC_KHONL", ""); } }

        /// <summary>
        /// cho HDM sử dụng thêm nút chiết khấu HD
        /// </summary>
        public static bool CKHoaDonMua { get { return ThamSoHeThong.GetBool("CKHoaDonMua", false); } }

        /// <summary>
        /// Defaults to true, so editing is allowed unless the setting is explicitly false.
        /// </summary>
        public static bool ChoSuaLGCKhiCoXGC { get { return ThamSoHeThong.GetBool("ChoSuaLGCKhiCoXGC", true); } }

        /// <summary>
        /// Set giá vốn kế thừa chứng từ lớn nhất
        /// </summary>
        public static bool TinhGiaVonFiFo { get { return ThamSoHeThong.GetBool("TinhGiaVonFiFo", false); } }


        /// <summary>
        /// These five switches have no summary. Each one is read from a key identical to its
        /// property name and defaults to false.
        /// </summary>
        public static bool QLViTriKho { get { return ThamSoHeThong.GetBool("QLViTriKho", false); } }
        public static bool IV_DeNghiNX { get { return ThamSoHeThong.GetBool("IV_DeNghiNX", false); } }
        public static bool IV_SodokhoTheoSoLuongCW { get { return ThamSoHeThong.GetBool("IV_SodokhoTheoSoLuongCW", false); } }
        public static bool IV_ChuyenKhoChuyenMa { get { return ThamSoHeThong.GetBool("IV_ChuyenKhoChuyenMa", false); } }
        public static bool GiaVonCodinh { get { return ThamSoHeThong.GetBool("GiaVonCodinh", false); } }


        /// <summary>
        /// Tính giá vốn theo % giá quy đổi do bom
        /// </summary>
        public static bool ApGiaVonTheoBGM { get { return ThamSoHeThong.GetBool("ApGiaVonTheoBGM", false); } }

        /// <summary>
        /// Đã tạo phiếu thu không cho sửa hóa đơn
        /// </summary>
        public static bool DaTaoPthuKhongChoSuaHoaDon { get { return ThamSoHeThong.GetBool("DaTaoPthuKhongChoSuaHoaDon", false); } }

        /// <summary>
        /// Defaults to false when the setting is absent.
        /// </summary>
        public static bool XacThucBarcode { get { return ThamSoHeThong.GetBool("XacThucBarcode", false); } }



        /// <summary>
        /// Khi thay đổi số lượng --> Tự cập nhật đơn giá theo bảng giá mã hàng
        /// </summary>
        public static bool UpdateGiaBanKhiDoiSoLuong { get { return ThamSoHeThong.GetBool("UpdateGiaBanKhiDoiSoLuong", false); } }

        /// <summary>
        /// Báo cáo số dư có gom theo kho
        /// </summary>
        public static bool BCTKNhomTheoKho { get { return ThamSoHeThong.GetBool("BCTKNhomTheoKho", false); } }

        /// <summary>
        /// Key and property share the name GVPCK. Defaults to false.
        /// </summary>
        public static bool GVPCK { get { return ThamSoHeThong.GetBool("GVPCK", false); } }

        /// <summary>
        /// Quản lý tồn min max
        /// </summary>
        public static bool QLTonToiThieuToiDa { get { return ThamSoHeThong.GetBool("QLTonToiThieuToiDa", false); } }


        /// <summary>
        /// Ap gia von tam tinh giá vốn khi giá vốn thực thế = 0 PXK
        /// </summary>
        public static bool IV_ApGiaVonTamTinh_PXK { get { return ThamSoHeThong.GetBool("IV_ApGiaVonTamTinh_PXK", false); } }
        /// <summary>
        /// Ap gia von tam tinh giá vốn khi giá vốn thực thế = 0 PCK
        /// </summary>
        public static bool IV_ApGiaVonTamTinh_PCK { get { return ThamSoHeThong.GetBool("IV_ApGiaVonTamTinh_PCK", false); } }

        /// <summary>
        /// Bin DVT quy đổi  = qc -> Hiện thị combobox và bin giá trị
        /// </summary>
        public static bool IV_BinDVTQuyDoi_TenQuyCach { get { return ThamSoHeThong.GetBool("IV_BinDVTQuyDoi_TenQuyCach", false); } }


        /// <summary>
        /// Tính thuế % CK theo tỷ lệ CK Master
        /// </summary>
        public static bool ApTheoTyLeCKMaster { get { return ThamSoHeThong.GetBool("ApTheoTyLeCKMaster", true); } }
        /// <summary>
        /// Cho chọn nhiều mã hàng
        /// </summary>
        public static bool AR_ChonNhieuMaHangChungTu { get { return ThamSoHeThong.GetBool("AR_ChonNhieuMaHangChungTu", false); } }
        /// <summary>
        /// Cho ap gia von tam tinh khi gia von tinh duoc = 0
        /// </summary>
        public static bool AR_ApGiaVonTamTinh { get { return ThamSoHeThong.GetBool("AR_ApGiaVonTamTinh", true); } }

        /// <summary>
        /// Cho quan ly tinh trang mac tren ban ban 
        /// </summary>
        public static bool AR_QuanLyTinhTrang_HDS { get { return ThamSoHeThong.GetBool("AR_QuanLyTinhTrang_HDS", false); } }
        /// <summary>
        /// Cho phép quản lý tinh trạng mã hàng nhập kho
        /// </summary>
        public static bool IV_QuanLyTinhTrang_NK { get { return ThamSoHeThong.GetBool("IV_QuanLyTinhTrang_NK", false); } }


        /// <summary>
        ///  Cho phép Auto giá vốn tam tính trên hóa đơn bán lẻ khi giá vốn bằng 0
        /// </summary>
        public static bool AR_ApGiaVonTamTinh_HDS { get { return ThamSoHeThong.GetBool("AR_ApGiaVonTamTinh_HDS", false); } }

        /// <summary>
        /// Kiem tra  hoan thanh
        /// </summary>
        public static bool AR_CloseOrder { get { return ThamSoHeThong.GetBool("AR_CloseOrder", false); } }



        /// <summary>
        /// Bat Filter don hang ma hang ma gia han
        /// </summary>
        public static bool AR_vTKFrmSearch_DHB { get { return ThamSoHeThong.GetBool("AR_vTKFrmSearch_DHB", false); } }
        /// <summary>
        /// Kept separate from AR_ChonNhieuMaHangChungTu and AP_ChonNhieuMaHangChungTu, so each
        /// module is switched on its own.
        /// </summary>
        public static bool IV_ChonNhieuMaHangChungTu { get { return ThamSoHeThong.GetBool("IV_ChonNhieuMaHangChungTu", false); } }
        /// <summary>
        /// Co Update he so quy doi hay khong
        /// </summary>
        public static bool UpdateHSQDCW { get { return ThamSoHeThong.GetBool("UpdateHSQDCW", false); } }
        /// <summary>
        /// Cho phep chinh sua gia ban thay doi theo gia nhap kho
        /// </summary>
        public static bool UpdateGiaFromNhapKho { get { return ThamSoHeThong.GetBool("UpdateGiaFromNhapKho", false); } }
        /// <summary>
        /// Cho Tu Tao Hoa Don Mua tu don hang ban
        /// </summary>
        public static bool AP_HDMTuDHB { get { return ThamSoHeThong.GetBool("AP_HDMTuDHB", false); } }
        /// <summary>
        /// Cho Auto chon so luong neu chon theo ma  hang
        /// </summary>
        public static bool AP_ChonNhieuMaHangChungTu { get { return ThamSoHeThong.GetBool("AP_ChonNhieuMaHangChungTu", false); } }
        /// <summary>
        /// QL chi phí mua hàng
        /// </summary>
        public static bool QLChiPhiMuaHang { get { return ThamSoHeThong.GetBool("QLChiPhiMuaHang", false); } }

        /// <summary>
        /// Cho phép tạo đơn hàng mua từ đơn hàng bán
        /// </summary>
        public static bool TaoDHMTuDHB { get { return ThamSoHeThong.GetBool("TaoDHMTuDHB", false); } }
        /// <summary>
        /// cho phép tính thanh toán cho đơn hàng mua chuyển
        /// </summary>
        public static bool CalTT_DHMChuyenTuDHB { get { return ThamSoHeThong.GetBool("CalTT_DHMChuyenTuDHB", false); } }

        /// <summary>
        /// Chiết khấu Thuế trên đơn hàng mua chuyển
        /// </summary>
        public static bool DHM_CKVATTuDHB { get { return ThamSoHeThong.GetBool("DHM_CKVATTuDHB", false); } }

        /// <summary>
        /// Kết thúc đơn hàng
        /// </summary>
        public static bool AP_CloseOrder { get { return ThamSoHeThong.GetBool("AP_CloseOrder", false); } }
        /// <summary>
        /// Hỗ trợ cho việc nhiều giá vốn
        /// </summary>
        public static bool IV_MultilPPGiaVon { get { return ThamSoHeThong.GetBool("IV_MultilPPGiaVon", false); } }
        /// <summary>
        /// LỌC NHỮNG CHỨNG TỪ CÒN SỐ LƯỢNG CẦN TẠO
        /// </summary>
        public static bool AP_vTKFrmSearch_DHM { get { return ThamSoHeThong.GetBool("AP_vTKFrmSearch_DHM", false); } }
        /// <summary>
        /// Use request
        /// </summary>
        public static bool AP_YeuCauMuaHang { get { return ThamSoHeThong.GetBool("AP_YeuCauMuaHang", false); } }
        /// <summary>
        /// Lập đơn hàng mua
        /// </summary>
        public static bool AP_DonHangMua { get { return ThamSoHeThong.GetBool("AP_DonHangMua", false); } }
        /// <summary>
        /// sử dụng tỷ lệ phân bố thuế trên đơn hàng bán
        /// </summary>
        public static bool YTPTBanHang { get { return ThamSoHeThong.GetBool("YTPTBanHang", false); } }
        /// <summary>
        /// Số lot không được trùng
        /// </summary>
        public static bool SoLotUnique { get { return ThamSoHeThong.GetBool("SoLotUnique", false); } }
        /// <summary>
        /// Có tự động tạo hóa đơn bán hàng từ phiếu xuất kho
        /// </summary>
        public static bool HoaDonBanHangAuto { get { return ThamSoHeThong.GetBool("HoaDonBanHangAuto", false); } }
        /// <summary>
        /// Có tạo hóa đơn mua hàng/ dịch vụ
        /// </summary>
        public static bool HoaDonDichVu { get { return ThamSoHeThong.GetBool("HoaDonDichVu", false); } }
        /// <summary>
        /// Sử lý chuyển điểm nhập giá bán sau khi nhập số lượng cw trên hóa điểm bán lẻ
        /// </summary>
        public static bool FocusGiaBanSauKhiNhapSoLuongCW { get { return ThamSoHeThong.GetBool("FocusGiaBanSauKhiNhapSoLuongCW", false); } }

        /// <summary>
        /// Sử dụng cách sửa của phân hệ ERP cho HDSi
        /// </summary>
        public static bool BKHDSiBulkUpdateHoaDon { get { return ThamSoHeThong.GetBool("BKHDSiBulkUpdateHoaDon", false); } }
        /// <summary>
        /// Sản xuất kính: the production menus show the glass entries instead of the general ones
        /// </summary>
        public static bool SXKinh { get { return ThamSoHeThong.GetBool("SXKinh", false); } }
        /// <summary>
        /// Quản lý nhân sự (HRM menus)
        /// </summary>
        public static bool HRM { get { return ThamSoHeThong.GetBool("HRM", false); } }
        /// <summary>
        /// Xuất dữ liệu gia công CNC
        /// </summary>
        public static bool ExportDataCNC { get { return ThamSoHeThong.GetBool("ExportDataCNC", false); } }
        /// <summary>
        /// Mã hàng mang theo các cột mô tả khi chọn vào chứng từ
        /// </summary>
        public static bool BindItems { get { return ThamSoHeThong.GetBool("BindItems", false); } }



        /// <summary>
        /// Returns true when a non-cancelled link row exists from document id1 of type vctype. Null
        /// arguments are sent as empty strings. When no row matches, the scalar is null and ToBool
        /// falls back to false.
        /// </summary>
        public static bool CheckRef(string id1, string vctype, string reftype = "")
        {
            string str;

            // TOP(1) 1 stops at the first match because only the existence of a row matters. Huy =
            // 0 leaves cancelled links out, so a cancelled link never blocks anything.
            str = "SELECT TOP(1) 1 " +
                " FROM dbo.S00T_LinkChungTu WITH(NOLOCK) " +
                " WHERE FID1 = @FID1 AND Huy = 0 " +
                " AND FLoai = @FLoai";
            // An empty reftype means a link to any target type counts. The @TLoai parameter is
            // always passed, but the SQL only refers to it when this clause is appended.
            if (!StringUtils.IsNullOrEmpty(reftype))
            {
                str = str + " and TLoai = @TLoai";
            }

            return Fields.ToBool(Db.QueryScalar(str,
                "@FID1", SqlDbType.NVarChar, id1 ?? "",
                "@FLoai", SqlDbType.NVarChar, vctype ?? "",
                "@TLoai", SqlDbType.NVarChar, reftype ?? ""), false);  // Có ref rồi thì không cho hủy chứng từ
        }
    }
}
