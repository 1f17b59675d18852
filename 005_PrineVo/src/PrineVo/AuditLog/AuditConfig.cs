/*
 * Holds fixed audit settings as static data: one table-name string and two lookup tables. Each
 * lookup table maps an EntityTableType to a list of column names, one for header-level columns and
 * one for line-item columns. Nothing in the class reads these values; every value is built once,
 * the first time the class is touched. The two dictionaries do not share the same set of keys, so
 * a type found in one may be absent from the other. Column names are plain strings, so the
 * compiler cannot catch a misspelt or renamed column.
 */
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Has only static members, so it keeps no per-instance state and creating an instance adds
    /// nothing. The class is public but both dictionaries are internal, so code outside this
    /// assembly can reach only TableName. Static initializers run in textual order the first time
    /// any member is used. If one of them throws, the class stays unusable for the rest of the
    /// process, and every later access raises TypeInitializationException.
    /// </summary>
    public class AuditConfig
    {
        /// <summary>
        /// Declared static readonly rather than const, so other assemblies read the value at run
        /// time instead of copying it into their own binaries when they compile. A change made here
        /// therefore takes effect without rebuilding them. It cannot be reassigned once type
        /// initialization has finished.
        /// </summary>
        public static readonly string TableName = "sys_AuditLog";


        /// <summary>
        /// Header-level column names for each entity type. The collection initializer calls Add for
        /// each entry, so listing the same EntityTableType twice throws ArgumentException during
        /// type initialization. readonly fixes only the reference: the dictionary and its lists
        /// stay mutable, and any code in the assembly that changes them alters what every later
        /// reader sees. Unlike WatchItemFields, this table holds S00T_HangHoa and S00T_KhachHang
        /// but not S00T_DMGiaBan_Item. For example,
        /// WatchInfoFields[EntityTableType.S00T_DMGiaBan_Item] throws KeyNotFoundException, while
        /// TryGetValue with that key returns false.
        /// </summary>
        internal static readonly Dictionary<EntityTableType, List<string>>  WatchInfoFields = new Dictionary<EntityTableType, List<string>> { 
            //Bảng giá bán
            { EntityTableType.S00T_DMGiaBan_Info, Lists.Of("MaBG", "TenBG_V", "TuNgay", "DenNgay", "MoTa", "LoaiBG", "MaBGMacDinh", "LoaiBG") },

            //Danh mục hàng hoá
            { EntityTableType.S00T_HangHoa, Lists.Of("MaHang", "MaHang2", "TenHang_V", "DVT", "NhomHang", "KichThuoc", "TrongLuong", "MauSac", "ChieuDai", "ChieuRong", "MoTa", "SuDung", "TinhTonKho", "CachTinhGiaVon", "SLTonToiDa", "SLTonToiThieu", "NgayTao", "MaBo", "LoaiHH", "Model", "Origin", "Label", "NamSX", "QuiCach", "Sales", "Purchase", "WarehouseID", "CheckWarehouse", "Text1", "Text2", "Text3", "Num1", "Num2", "Num3", "Date1", "Date2", "Date3", "ItemImage", "MaDVTCW", "HSQDCW", "IsAutoLot", "CheckViTriKho", "CheckMaVo", "ChieuDay", "IsVatTu", "IsNVL", "IsMaVo", "IsTP", "IsDV", "MoHinhGia", "CongThuc", "NgayHuy", "UserHuy", "Huy", "NguoiTao", "SoNgayBH", "MaNCC")  },

            //Sổ khách hàng
            { EntityTableType.S00T_KhachHang, Lists.Of("MaKH", "TenKH_V", "SuDung", "NgayTao", "DiaChi", "DienThoai", "MST", "Email", "Fax", "LoaiKH", "NhomKH", "MaBoPhan", "MoTa", "SinhNhat", "ChiTieuDoanhSo", "Field1", "Field2", "Field3", "Field4", "Field5", "Field6", "Field7", "MaBG", "CheckDebtLimit", "DebtLimitAmt", "DebtLimitDay", "OrderDeadline", "Note", "SalespersonID", "WebPage", "Mobile", "ContactID", "ContactName", "PhoneContact", "JobTitleContact", "MaKHTT", "SalesChannelID", "SalesSegmentID", "SalesOriginID", "SalesSupervisorID", "PmtMethodID", "IsQLBanHang", "IsTaiXe", "SoXe", "IsKH", "IsNCC", "IsNV", "IsNVBH", "MaTien", "NgayHuy", "UserHuy", "Huy", "IsNH", "SoCMND", "NgayCap", "NoiCap", "NguoiTao")  },

            //Phiếu xuất nhập kho
            { EntityTableType.S01T_PhieuNXCKho_INFO, Lists.Of("ID2", "NgayLap", "NgayHT", "MaNV", "MaKH", "LoaiCT", "TrangThaiCT", "KhoNhap", "KhoXuat", "GhiChu", "TongTien", "TongSL", "LoaiNX", "Huy", "ID1Ref", "ID2Ref", "MaNVLap", "MaDA", "MaHopDong", "NguoiLienHe", "NVGiaoHang", "NgayGiao", "NgayXuatKho", "DcGiaoHang", "MaBG", "MaXe", "TyGia", "MaTien", "ApprovedBy", "MaBP")  },

            //Đơn đặt hàng mua
            { EntityTableType.S03T_DonDatHangMua_INFO, Lists.Of("ID2", "TenHD", "NgayLap", "NgayGiao", "MaNVLap", "MaKH", "DiaChi", "DienThoai", "GhiChu", "ThueSuat", "TienThue", "TienHang", "TongTien", "TienCoc", "Buyer", "ApprovalRule", "ApprovalStatus", "ApprovedLevel", "ApprovedOn", "PmtMethodID", "MaKho", "ID1Ref", "ID2Ref", "LoaiCT", "TrangThaiCT", "MaCNBP", "MaDA", "MaHopDong", "NguoiLienHe", "MaKHTT", "NgayTT", "MaBG", "MaTien", "TyGia", "MaXe", "CK", "TienCK", "TienCKMaster", "NgayHT", "ApprovedBy")  },

            //Hoá đơn mua
            { EntityTableType.S03T_HoaDonMua_INFO, Lists.Of("ID2", "NgayLap", "NgayHT", "MaNVLap", "MaKH", "DiaChi", "DienThoai", "LoaiCT", "TrangThaiCT", "SoHoaDon", "SoSeri", "NgayHoaDon", "ThueSuat", "TienThue", "TienHang", "ChiPhi", "TongTien", "GhiChu", "DonDatHang", "MaKho", "Buyer", "ApprovalRule", "ApprovalStatus", "ApprovedLevel", "ApprovedOn", "PmtMethodID", "ID1Ref", "ID2Ref", "MaCNBP", "NguoiLienHe", "CK", "TienCK", "TienCKMaster", "MaKHTT", "NgayTT", "MaBG", "MaXe", "MaTien", "TyGia", "ApprovedBy", "MaHopDong", "MaDA")  },

            //Phiếu trả hàng nhà cung cấp
            { EntityTableType.S03T_PhieuTraHangNCC_INFO, Lists.Of("ID2", "NgayLap", "NgayHT", "MaNVLap", "MaKH", "DiaChi", "DienThoai", "LoaiCT", "TrangThaiCT", "SoHoaDon", "SoSeri", "NgayHoaDon", "ThueSuat", "TienThue", "TienHang", "TongTien", "GhiChu", "MaKho", "MaCNBP", "ID1Ref", "ID2Ref", "MaDA", "MaHopDong", "NguoiLienHe", "MaBG", "MaTien", "TyGia", "MaXe", "CK", "TienCK", "TienCKMaster", "ApprovedBy")  },

            //Đơn đặt hàng bán
            { EntityTableType.S04T_DonDatHangBan_Info, Lists.Of("ID2", "TenHD", "NgayLap", "NgayGiao", "MaNVLap", "MaNVKD", "MaKH", "DiaChi", "DienThoai", "GhiChu", "ThueSuat", "TienThue", "TienHang", "TongTien", "SiLe", "TienCoc", "MaBG", "DcGiaoHang", "ApprovalRule", "ApprovalStatus", "ApprovedLevel", "ApprovedOn", "PmtMethodID", "MaKho", "ID1Ref", "ID2Ref", "LoaiCT", "TrangThaiCT", "MaCNBP", "NVGiaoHang", "MaDA", "MaHopDong", "NguoiLienHe", "MaKHTT", "NgayTT", "SalesChannelID", "SalesSegmentID", "SalesOriginID", "SalesSupervisorID", "TienCKMaster", "CK", "TienCK", "MaTien", "TyGia", "MaXe", "AutoGHang", "NgayHT", "ApprovedBy")  },

            //Hoá đơn bán
            { EntityTableType.S04T_HOADONBAN_INFO, Lists.Of("ID2", "NgayLap", "NgayHT", "MaNVLap", "MaNVKD", "MaKH", "DiaChi", "DienThoai", "LoaiCT", "TrangThaiCT", "SoHoaDon", "SoSeri", "NgayHoaDon", "ThueSuat", "TienThue", "CK", "TienCK", "TienHang", "ChiPhi", "TongTien", "GhiChu", "MaHopDong", "TenKH", "MaTheVip", "MaBG", "MaKho", "DcGiaoHang", "NoCu", "ApprovalRule", "ApprovalStatus", "ApprovedLevel", "ApprovedOn", "PmtMethodID", "ID1Ref", "ID2Ref", "MaCNBP", "NVGiaoHang", "MaDA", "NguoiLienHe", "TienCKMaster", "MaKHTT", "NgayTT", "SalesChannelID", "SalesSegmentID", "SalesOriginID", "SalesSupervisorID", "MaXe", "MaTien", "TyGia", "MaKH2", "TienChuyenNo", "ApprovedBy")  },

            //Phiếu trả hàng
            { EntityTableType.S04T_PhieuTraHangKH_INFO, Lists.Of("ID2", "NgayLap", "NgayHT", "MaNVLap", "MaNVKD", "MaKH", "DiaChi", "DienThoai", "LoaiCT", "TrangThaiCT", "SoHoaDon", "SoSeri", "NgayHoaDon", "ThueSuat", "TienThue", "CK", "TienCK", "TienHang", "TongTien", "GhiChu", "Huy", "MaTheVip", "MaBG", "MaKho", "MaCNBP", "ID1Ref", "ID2Ref", "MaDA", "MaHopDong", "NguoiLienHe", "SalesChannelID", "SalesSegmentID", "SalesOriginID", "SalesSupervisorID", "PmtMethodID", "MaTien", "TyGia", "MaXe", "TienCKMaster", "ApprovedBy")  },

            //Phiếu thu, phiếu chi tiền
            { EntityTableType.S05T_ThuChiTien, Lists.Of("ID2", "LoaiPhieu", "NgayLap", "NgayHT", "HinhThuc", "MaNV", "MaKH", "DiaChi", "DienThoai", "NguoiNop", "LyDo", "ThueSuat", "TongTien", "TienThue", "TongThanhToan", "TienPhanBo", "ID1Ref", "ID2Ref", "MaCNBP", "NVKD", "MaNVLap", "LoaiCT", "TrangThaiCT", "MaDA", "MaHopDong", "NguoiLienHe", "MaXe", "MaTien", "TyGia")  },
        };


        /// <summary>
        /// Line-item column names for each entity type, under the same duplicate-key rule as
        /// WatchInfoFields. Most entries use the same _INFO or _Info type that keys the header
        /// list, so one type value can fetch both lists. For example, S05T_ThuChiTien gives its
        /// header list from WatchInfoFields and the list "ID", "BoPhan", … "TongTien" here. The
        /// price table is the exception: it appears under both S00T_DMGiaBan_Info and
        /// S00T_DMGiaBan_Item, and the second list equals the first with "MaBG" added at the front.
        /// S00T_HangHoa and S00T_KhachHang have no entry here, so an indexer lookup for either one
        /// throws KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<EntityTableType, List<string>> WatchItemFields = new Dictionary<EntityTableType, List<string>> {
            //Bảng giá bán
            { EntityTableType.S00T_DMGiaBan_Info, Lists.Of("MaHang", "MaDVT", "Gia1", "Huy", "RowID") },
            { EntityTableType.S00T_DMGiaBan_Item, Lists.Of("MaBG", "MaHang", "MaDVT", "Gia1", "Huy", "RowID") },

            //Phiếu xuất nhập kho
            { EntityTableType.S01T_PhieuNXCKho_INFO, Lists.Of("ID", "MaHang", "MaKho", "SoLuong", "GiaVon", "ThanhTien", "GhiChu", "Huy", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "DoDay", "SoLuongM", "SoLuongM3", "TenQuyCach", "ChiPhi", "ChiPhiVC", "ViTriKho", "MaXe", "LineType", "IDItemReft", "RowOrder", "SeriNo", "MaKhoN", "MaKhoX")  },

            //Đơn đặt hàng mua
            { EntityTableType.S03T_DonDatHangMua_INFO, Lists.Of("ID", "MaHang", "SoLuong", "DonGia", "ThanhTien", "GhiChu", "Huy", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "MaBienThe", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "DoDay", "SoLuongM", "SoLuongM3", "IDItemReft", "TenQuyCach", "TienHang", "LineType", "MoHinhGia", "TyLeVAT", "TienVAT", "CK", "TienCK", "TienCK2", "CK2", "ThanhTienDV", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienGC", "DonGiaGC", "SoLuongGC", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "MaKho", "SoLuongD", "SoLuongCWD", "SoLuongM2D", "RowOrder", "SeriNo")  },

            //Hoá đơn mua
            { EntityTableType.S03T_HoaDonMua_INFO, Lists.Of("ID", "ID1", "MaHang", "SoLuong", "DonGia", "ThanhTien", "ChiPhi", "MaKho", "GhiChu", "STTien", "Huy", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "DoDay", "SoLuongM", "SoLuongM3", "TenHang2", "IDItemReft", "TenQuyCach", "ChiPhiVC", "CK", "TienCK", "TienHang", "CK2", "TienCK2", "ViTriKho", "MaXe", "LineType", "MoHinhGia", "TyLeVAT", "TienVAT", "ThanhTienDV", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienGC", "DonGiaGC", "SoLuongGC", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "RowOrder", "SeriNo")  },

            //Phiếu trả hàng nhà cung cấp
            { EntityTableType.S03T_PhieuTraHangNCC_INFO, Lists.Of("ID", "MaHang", "SoLuong", "DonGia", "ThanhTien", "MaKho", "GhiChu", "MaHDMua", "STTien", "Huy", "GiaVon", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "DoDay", "SoLuongM", "SoLuongM3", "IDItemReft", "TenQuyCach", "ViTriKho", "TienHang", "LineType", "MoHinhGia", "TyLeVAT", "TienVAT", "CK", "TienCK", "TienCK2", "CK2", "ThanhTienDV", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienGC", "DonGiaGC", "SoLuongGC", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "RowOrder", "SeriNo")  },

            //Đơn đặt hàng bán
            { EntityTableType.S04T_DonDatHangBan_Info, Lists.Of("ID", "MaHang", "SoLuong", "DonGia", "CK", "ThanhTien", "GhiChu", "STTien", "Huy", "TienCK", "STCK", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "IDItemReft", "TenQuyCach", "LoaiGC", "DonGiaGC", "ThanhTienGC", "SoLuongGC", "TienHang", "CK2", "TienCK2", "MaKho", "LineType", "DoDay", "MoHinhGia", "SLGHang", "SLCWGHang", "GHang", "TyLeVAT", "TienVAT", "ThanhTienDV", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "SoLuongD", "SoLuongCWD", "SoLuongM2D", "RowOrder", "SeriNo")  },

            //Hoá đơn bán
            { EntityTableType.S04T_HOADONBAN_INFO, Lists.Of("ID", "MaHang", "SoLuong", "GiaBan", "GiaTruoc", "GiaVon", "KhuyenMai", "CK", "TienCK", "CK2", "TienCK2", "ThanhTien", "MaKho", "GhiChu", "Huy", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "TienHang", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "IDItemReft", "TenQuyCach", "ViTriKho", "LoaiGC", "DonGiaGC", "ThanhTienGC", "SoLuongGC", "ThanhTienDV", "MaXe", "LineType", "DoDay", "MoHinhGia", "TyLeVAT", "TienVAT", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "RowOrder", "SeriNo")  },

            //Phiếu trả hàng
            { EntityTableType.S04T_PhieuTraHangKH_INFO, Lists.Of("ID", "MaHang", "SoLuong", "GiaBan", "GiaVon", "KhuyenMai", "CK", "TienCK", "ThanhTien", "MaKho", "GhiChu", "MaHDBan", "KhongApLaiGiaVon", "STTien", "Huy", "MaBienThe", "MaDVT", "MaDVTCW", "SoLuongCW", "HSQDCW", "DoDai", "DoRong", "SoLuongM2", "KhoiLuong", "TrongLuong", "CongThuc", "IdLot", "SoLot", "HanDung", "ID1Ref", "ID2Ref", "TenHang2", "IDItemReft", "TenQuyCach", "ViTriKho", "TienHang", "LineType", "DoDay", "MoHinhGia", "CK2", "TienCK2", "TyLeVAT", "TienVAT", "ThanhTienDV", "DonGiaDV", "SoLuongDV", "DonGiaNet", "ThanhTienGC", "DonGiaGC", "SoLuongGC", "ThanhTienCP", "DonGiaCP", "SoLuongCP", "RowOrder", "SeriNo")  },

            //Phiếu thu, phiếu chi tiền
            { EntityTableType.S05T_ThuChiTien, Lists.Of("ID", "BoPhan", "GhiChu", "Huy", "LaThuCoc", "LoaiCT", "MaDA", "MaHD", "MaHopDong", "MaKH", "MaPhi", "ThuocTinh", "TienCanTru", "TienCL", "TienHD", "TienTT", "TongTien")  },
        };

    }
}
